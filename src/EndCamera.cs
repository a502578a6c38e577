using UnityEngine;
using UnityEngine.SceneManagement;

public class EndCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Loads the scene at build index 0, returning to the first level.
    /// </summary>
    public void EndGame()
    {
        SceneManager.LoadScene(0);
    }
}
