using UnityEngine;

public class Interactables : MonoBehaviour
{
    [SerializeField] private GameObject Position;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public virtual void Interact()
    {
        // Moves this object onto the marker object's position; subclasses may override this.
        this.transform.position = Position.transform.position;
    }
}
