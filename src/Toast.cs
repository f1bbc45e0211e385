/*
 * Sets text on txtMessage's Text component; RemoveIt destroys the whole toast object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public GameObject txtMessage;

    public void SetString(string _msg)
    {
        txtMessage.GetComponent<Text>().text = _msg;
    }
    
    void RemoveIt()
    {
        Destroy(this.gameObject);
    }
}
