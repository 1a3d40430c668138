/*
 * Spawns marker prefabs at the player's current position on key presses and parents them under
 * this object, so pressing R can destroy them all by walking its children.
 */
using UnityEngine;

public class CreatePont : MonoBehaviour
{
    public GameObject prefabJump;
    public GameObject prefabColor;
    public GameObject prefabDownDown;
    public Transform playerTransform;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first of Space, P and O pressed this frame spawns a marker; R is checked
        // separately and may clear in the same frame.
        if (Input.GetKeyDown(KeyCode.Space))
        {
          CreatePointJump();
        }else if(Input.GetKeyDown(KeyCode.P))
        {
            CreatePointColor();
        }
        else if(Input.GetKeyDown(KeyCode.O))
        {
            CreatePointDropDown();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
          Clear();
        }
    }
    void CreatePointJump()
    {
        Instantiate(prefabJump, playerTransform.position, Quaternion.Euler(0, 0, 0),transform);
            
    }
     void CreatePointColor()
     {
          Instantiate(prefabColor, playerTransform.position, Quaternion.Euler(0, 0, 0),transform);
            
     }
      void CreatePointDropDown()
      {
           Instantiate(prefabDownDown, playerTransform.position, Quaternion.Euler(0, 0, 0),transform);
            
      }
      void Clear()
      {
          // Destroy is deferred to the end of the frame, so childCount stays fixed while the loop
          // runs.
          for(int i=0;i<transform.childCount;i++)
          {
            Destroy(transform.GetChild(i).gameObject);
          }
      }
}
