using UnityEngine;

public class InteractBox : MonoBehaviour
{
    [SerializeField] private PlayerController Player;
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
        if (collision.CompareTag("Interactable"))
        {
            // GetComponentInParent lets the tagged collider sit on a child of the interactable.
            Player.CurrentInteractable = collision.transform.GetComponentInParent<Interactables>();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Interactable"))
        {
            // Leaving any interactable clears the reference, even if another one still overlaps.
            Player.CurrentInteractable = null;
        }
    }
}
