using UnityEngine;
using UnityEngine.SceneManagement;
public class Ending : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            this.End();
        }
    }
    public void End()
    {
        // Goes to the scene one build index later, so level order follows the build list.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
