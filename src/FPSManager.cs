/*
 * Measures the frame rate and shows it in a small IMGUI window. Update adds up each frame's delta
 * time and count. A coroutine started in Start wakes every CalculationInterval seconds, turns
 * those totals into a rate, picks a text color and clears the totals. OnGUI redraws the window
 * from the last rate and color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[AddComponentMenu("Utilities/FPSManager")]
public class FPSManager : MonoBehaviour
{
    [Range(1, 120)]
    public int TargetFrameRate = 60;

    [Range(0f, 2f)]
    public float CalculationInterval = 1f;

    public Rect ViewRectangle = new Rect(10f, 10f, 80f, 18f);
    public bool IsDraggable = true;

    [Range(0, 6)]
    public int DecimalCount = 1;

    public Color FPSColorLessThanOrEqual10 = Color.red;
    public Color FPSColorLessThanOrEqual30AndGreaterThan10 = Color.yellow;
    public Color FPSColorGreaterThan30 = Color.green;

    private Color C = Color.white;

    private float Duration;
    private int Frames;
    private float CurrentFPS;

    void Start()
    {
        Application.targetFrameRate = TargetFrameRate;
        StartCoroutine(CalculateFPS());
    }

    void Update()
    {
        Duration += Time.deltaTime;
        ++Frames;
    }

    private IEnumerator CalculateFPS()
    {
        while (true)
        {
            // Frames divided by elapsed time, e.g. 58 frames in 0.97 s gives about 59.8. The first
            // pass runs inside Start before any Update, so it sees zero time and shows 0.
            CurrentFPS = (Duration > 0) ? (Frames / Duration) : 0;

            // Exactly 30 falls in the top band, and 10 up to just below 30 takes the middle color.
            if (CurrentFPS >= 30)
            {
                C = FPSColorGreaterThan30;
            }
            else if (CurrentFPS >= 10)
            {
                C = FPSColorLessThanOrEqual30AndGreaterThan10;
            }
            else
            {
                C = FPSColorLessThanOrEqual10;
            }

            Duration = 0f;
            Frames = 0;
            yield return new WaitForSeconds(CalculationInterval);
        }
    }

    void OnGUI()
    {
        GUI.color = Color.black;
        // Assigning the returned rectangle back keeps the window where it was dragged.
        ViewRectangle = GUI.Window(0, ViewRectangle, WindowUpdate, string.Empty);
    }

    void WindowUpdate(int windowID)
    {
        GUIStyle GS = new GUIStyle(GUI.skin.label);
        GS.normal.textColor = C;
        GS.alignment = TextAnchor.MiddleCenter;
        // With DecimalCount 1 the format is "f1", so 59.83 shows as "FPS: 59.8".
        GUI.Label(new Rect(0f, 0f, ViewRectangle.width, ViewRectangle.height), "FPS: " + CurrentFPS.ToString("f" + DecimalCount), GS);
        if (IsDraggable)
        {
            GUI.DragWindow(new Rect(0f, 0f, Screen.width, Screen.height));
        }
    }
}
