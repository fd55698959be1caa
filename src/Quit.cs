/*
 * Quits a built application and logs the call; in the editor Application.Quit is ignored.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    public void quit()
    {
        Application.Quit();
        Debug.Log("has quitted");
    }
}
