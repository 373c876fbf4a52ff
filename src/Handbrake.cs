/*
 * Draws a handbrake button during play and calls BrakeCar on the scene's VehicleControl when it is
 * touched.
 */
using UnityEngine;

public class Handbrake : MonoBehaviour
{
    public Texture2D Handbrakes;
    Rect BrakeRect;
    VehicleControl Vc;
    public Vector2 offSetRec;
    // Use this for initialization
    void Start()
    {

        // The rect is computed once, from the screen width and the texture size, so it does not
        // follow later resolution changes.
        BrakeRect = new Rect(Screen.width - Utils.getX(300f), Utils.getY(384.1f), Utils.getX(Handbrakes.width), Utils.getY(Handbrakes.height));

        Vc=FindObjectOfType(typeof(VehicleControl)) as VehicleControl;
    }

    void OnGUI()
    {
        if (!ManagerScript.isGamePaused && !ManagerScript.isGameOver)
        { 
         GUI.DrawTexture(BrakeRect, Handbrakes);
        }
    }
    void Update()
    {

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // Touch y starts at the bottom edge but GUI rects start at the top, so y is flipped
            // before the hit test.
            Vector3 touchPoint = new Vector3(touch.position.x, Screen.height - touch.position.y);
            if (touch.phase == TouchPhase.Began)
            {
                if (BrakeRect.Contains(touchPoint))
                {
                    Vc.BrakeCar();
                }

            }
            // BrakeCar also runs when a touch lifts inside the rect, so one tap calls it twice.
            if (touch.phase == TouchPhase.Ended)
            {
                if (BrakeRect.Contains(touchPoint))
                {
                    Vc.BrakeCar();
                }
            }
        }


    }
}
