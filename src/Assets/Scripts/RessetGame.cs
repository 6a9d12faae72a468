using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RessetGame : MonoBehaviour
{
    public void ResetLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Debug.Log("GameReset");
    }
}
