/*
 * Quits the player build via Application.Quit and logs a message; inside the Unity Editor the quit
 * call is ignored.
 */
using UnityEngine;

public class QuitingGame : MonoBehaviour
{
    public void QuitGame()
    {
        // uzavře hru
        Application.Quit();
        Debug.Log("Game is exiting");
    }
}
