/*
 * Dialog component that shows a title and body in two Text labels. Start pushes the inspector
 * values once, and updateInfo replaces them later.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour
{
    [TextArea(1, 10)]
    public string title;
    [TextArea(1, 10)]
    public string body;
    public Text titleLabel;
    public Text bodyLabel;
    public Image background;
    public DialogButton[] button;


    // Use this for initialization
    void Start()
    {
        updateInfo(title, body);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Also stores the strings in the public fields, so they keep matching the labels.
    /// </summary>
    public void updateInfo(string titleStr, string bodyStr)
    {
        title = titleStr;
        body = bodyStr;
        titleLabel.text = titleStr;
        bodyLabel.text = bodyStr;
    }
}
