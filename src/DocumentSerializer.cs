/*
 * In Start, loads a Conversation from a JSON file in the Stories folder under streaming assets,
 * named after the conversation's Name, and writes it to the same kind of path when the button is
 * clicked.
 */
using UnityEngine;
using System.IO;
using Utility.UI;

public class DocumentSerializer : MonoBehaviour
{
    [SerializeField]
    private Conversation conversation;

    void Start()
    {
        string path = Path.Combine(
            Application.streamingAssetsPath + "/Stories", conversation.Name + ".json");

        // When the file is missing, ReadJson is not called and the inspector-set conversation is
        // left as it is.
        if (File.Exists(path))
        {
            Utility.JsonManagement.ReadJson(path, out conversation);

            Debug.Log("File Found in : " + path);
        }
        else
        {
            Debug.Log("File Not Found in : " + path);
        }
            
    }

    public void OnButtonClicked()
    {
        string path = Path.Combine(
               Application.streamingAssetsPath + "/Stories", conversation.Name + ".json");

        Utility.JsonManagement.WriteJson<Conversation>(path, conversation);

        Debug.Log("Saved");
    }
}
