/*
 * Places this object on a circle of radius floatRadius around its parent, lowered by 0.5, and
 * exposes the angle as a rotation through GetAimAngle. The angle starts from the player's facing,
 * is replaced by the mouse direction while the mouse is in use, and by the aim axes whenever
 * either axis is nonzero.
 */
using UnityEngine;

public class Aim : MonoBehaviour
{
    public float floatRadius;

    private CursorTracker cursorTracker;

    protected bool usingMouse;
    protected Player playerScript;
    protected float angleOfAim;

    void Start()
    {
        cursorTracker = Camera.main.GetComponent<CursorTracker>();
        usingMouse = true;
        playerScript = transform.parent.GetComponent<Player>();
    }
	
	void Update()
    {
        if (Time.timeScale > 0)
        {
            Transform parent = transform.parent;
            Vector2 mousePos = cursorTracker.GetCursorPos();

            // Fallback angle: 0 points right and PI points left, so facing left puts this object
            // at parent x minus floatRadius.
            angleOfAim = (playerScript.facingRight) ? (0) : (Mathf.PI);

            if (usingMouse)
            {
                angleOfAim = Mathf.Atan2(mousePos.y - parent.position.y, mousePos.x - parent.position.x);
            }
            if (Input.GetAxis("AimHorizontal") != 0.0f || Input.GetAxis("AimVertical") != 0.0f)
            {
                // Only Start sets usingMouse to true, so once the aim axes move, the mouse is
                // ignored from then on.
                usingMouse = false;
                angleOfAim = Mathf.Atan2(-Input.GetAxis("AimVertical"), Input.GetAxis("AimHorizontal"));
            }

            float x = parent.position.x + Mathf.Cos(angleOfAim) * floatRadius;
            float y = parent.position.y + Mathf.Sin(angleOfAim) * floatRadius;
            y -= 0.5f;
            transform.position = new Vector3(x, y, 0);
        }

    }

    public Quaternion GetAimAngle()
    {
        return Quaternion.Euler(0, 0, angleOfAim * Mathf.Rad2Deg);
    }
}
