using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Holds a list of textures assigned in the inspector.
/// </summary>
public class ConfigUI : MonoBehaviour
{
    public Texture2D[] items;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    

}
