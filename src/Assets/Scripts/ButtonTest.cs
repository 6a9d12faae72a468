/*
 * Prints a fixed message to the console whenever ButtonClicked is called.
 */
using UnityEngine;

public class ButtonTest : MonoBehaviour
{
    public void ButtonClicked() { 
        print("ButtonClicked!");
    }
}
