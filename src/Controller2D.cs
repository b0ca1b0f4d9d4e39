using UnityEngine;

/// <summary>
/// Moves a character's BoxCollider2D through the level with raycasts: solid tiles on collisionMask
/// stop the move, and the sides that touched something are kept in collisions until the next Move.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Controller2D : MonoBehaviour
{
    public LayerMask collisionMask;             // What blocks movement (the level's tiles)
    public LayerMask canHurtCollisionMask;      // What counts as touching an enemy
    public int horizontalRayCount = 4;
    public int verticalRayCount = 4;
    public CollisionInfo collisions;

    // Rays start this far inside the box, so a box resting on a tile does not start inside it
    const float skinWidth = 0.015f;
    private float horizontalRaySpacing;
    private float verticalRaySpacing;
    private BoxCollider2D boxCollider;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        CalculateRaySpacing();
    }

    /*
     * Moves by velocity in world space, shortened so the box stops at walls, floors and ceilings.
     * The move is not local, so a character turned 180 degrees about y still goes the way velocity says.
     */
    public void Move(Vector3 velocity)
    {
        collisions.Reset();
        if (velocity.x != 0)
        {
            HorizontalCollisions(ref velocity);
        }
        if (velocity.y != 0)
        {
            VerticalCollisions(ref velocity);
        }
        HurtCollisions(velocity);
        transform.Translate(velocity, Space.World);
    }

    /*
     * Whether the box could double its height upward without hitting anything solid
     */
    public bool isRoomToGrow()
    {
        Bounds bounds = InnerBounds();
        float rayLength = bounds.size.y + skinWidth * 2;
        for (int i = 0; i < verticalRayCount; i++)
        {
            Vector2 rayOrigin = new Vector2(bounds.min.x + verticalRaySpacing * i, bounds.max.y);
            if (Physics2D.Raycast(rayOrigin, new Vector2(0, 1), rayLength, collisionMask))
            {
                return false;
            }
        }
        return true;
    }

    /*
     * Spreads the rays evenly over the box; needed again whenever the box changes size
     */
    public void CalculateRaySpacing()
    {
        Bounds bounds = InnerBounds();
        horizontalRaySpacing = bounds.size.y / (horizontalRayCount - 1);
        verticalRaySpacing = bounds.size.x / (verticalRayCount - 1);
    }

    private Bounds InnerBounds()
    {
        Bounds bounds = boxCollider.bounds;
        bounds.extents = bounds.extents - new Vector3(skinWidth, skinWidth, 0);
        return bounds;
    }

    private void HorizontalCollisions(ref Vector3 velocity)
    {
        Bounds bounds = InnerBounds();
        float directionX = Mathf.Sign(velocity.x);
        float rayLength = Mathf.Abs(velocity.x) + skinWidth;
        for (int i = 0; i < horizontalRayCount; i++)
        {
            Vector2 rayOrigin = new Vector2((directionX < 0) ? bounds.min.x : bounds.max.x, bounds.min.y + horizontalRaySpacing * i);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, new Vector2(directionX, 0), rayLength, collisionMask);
            if (hit)
            {
                // Shorten the move to the nearest wall; later rays only look that far
                velocity.x = (hit.distance - skinWidth) * directionX;
                rayLength = hit.distance;
                collisions.left = directionX < 0;
                collisions.right = directionX > 0;
            }
        }
    }

    private void VerticalCollisions(ref Vector3 velocity)
    {
        Bounds bounds = InnerBounds();
        float directionY = Mathf.Sign(velocity.y);
        float rayLength = Mathf.Abs(velocity.y) + skinWidth;
        for (int i = 0; i < verticalRayCount; i++)
        {
            // Cast from where the horizontal move has already taken the box
            Vector2 rayOrigin = new Vector2(bounds.min.x + verticalRaySpacing * i + velocity.x, (directionY < 0) ? bounds.min.y : bounds.max.y);
            RaycastHit2D hit = Physics2D.Raycast(rayOrigin, new Vector2(0, directionY), rayLength, collisionMask);
            if (hit)
            {
                velocity.y = (hit.distance - skinWidth) * directionY;
                rayLength = hit.distance;
                collisions.below = directionY < 0;
                collisions.above = directionY > 0;
            }
        }
    }

    /*
     * Rays across the moved box, a little past each side, find anything on canHurtCollisionMask
     * that the box overlaps or touches
     */
    private void HurtCollisions(Vector3 velocity)
    {
        Bounds bounds = InnerBounds();
        bounds.center = bounds.center + velocity;
        float reach = skinWidth * 3;
        for (int i = 0; i < horizontalRayCount; i++)
        {
            float y = bounds.min.y + horizontalRaySpacing * i;
            DetectHurt(new Vector2(bounds.min.x, y), new Vector2(1, 0), bounds.size.x + reach);
            DetectHurt(new Vector2(bounds.max.x, y), new Vector2(-1, 0), bounds.size.x + reach);
        }
        for (int i = 0; i < verticalRayCount; i++)
        {
            float x = bounds.min.x + verticalRaySpacing * i;
            DetectHurt(new Vector2(x, bounds.min.y), new Vector2(0, 1), bounds.size.y + reach);
            DetectHurt(new Vector2(x, bounds.max.y), new Vector2(0, -1), bounds.size.y + reach);
        }
    }

    private void DetectHurt(Vector2 rayOrigin, Vector2 direction, float rayLength)
    {
        if (collisions.enemy)
        {
            return;
        }
        RaycastHit2D hit = Physics2D.Raycast(rayOrigin, direction, rayLength, canHurtCollisionMask);
        if (hit)
        {
            collisions.enemy = true;
            collisions.detectedObject = hit.collider.gameObject;
            BasicEnemyController enemy = hit.collider.GetComponent<BasicEnemyController>();
            collisions.enemyDamage = (enemy != null) ? enemy.damage : 0;
        }
    }

    /*
     * What the last Move touched
     */
    public struct CollisionInfo
    {
        public bool above, below;
        public bool left, right;
        public bool enemy;
        public GameObject detectedObject;
        public int enemyDamage;

        public bool AnyCollisions()
        {
            return above || below || left || right;
        }

        public void Reset()
        {
            above = below = false;
            left = right = false;
            enemy = false;
            detectedObject = null;
            enemyDamage = 0;
        }
    }
}
