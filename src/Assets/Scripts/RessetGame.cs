using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RessetGame : MonoBehaviour
{
    public void ResetLevel()
    {
        // the generators' static lists outlive the scene: empty them so the new scene starts fresh
        LocationLevelGeneration.spawnedList.Clear();
        LevelGeneration.spawnedList.Clear();
        // Reloads the current level by its build index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Debug.Log("GameReset");
    }
}
