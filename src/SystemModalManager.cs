using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A blocking system message (e.g. "Please Wait...") shown under the Dialog Root until it is
/// deleted; one at a time.
/// </summary>
public class SystemModalManager : MonoBehaviour
{
    private const string SYSTEM_MODAL_PREFAB = "Prefabs/DialogModals/SystemModal";

    private GameObject modalInstance;

    private static SystemModalManager instance = null;

    /// <summary>
    /// Created on first access and kept across scene loads.
    /// </summary>
    public static SystemModalManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject singletonGameObject = new GameObject();
                instance = singletonGameObject.AddComponent<SystemModalManager>();
                singletonGameObject.name = "singleton_systemmodalmanager";
                DontDestroyOnLoad(singletonGameObject);
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Shows the message in a modal that blocks the input beneath it; a message already shown
    /// takes the new text.
    /// </summary>
    public void showMessage(string message)
    {
        if (modalInstance == null)
        {
            GameObject dialogRoot = GameObject.FindGameObjectWithTag("Dialog Root");
            modalInstance = DrararioHelper.Instance.createGameObjectPrefab(SYSTEM_MODAL_PREFAB, dialogRoot.transform);
            modalInstance.transform.localScale = Vector3.one;
        }

        modalInstance.GetComponentInChildren<Text>().text = message;
    }

    /// <summary>
    /// Removes the shown message, if any.
    /// </summary>
    public void deleteMessage()
    {
        if (modalInstance != null)
        {
            Destroy(modalInstance);
            modalInstance = null;
        }
    }
}
