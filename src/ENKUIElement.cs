using UnityEngine;
// This class is used to store data related to the UI Elements
public class TALTADORElement
{
    public string ObjectName;
    /// <summary>
    /// Viewport coordinates, as produced by WorldToViewportPoint. Only this field is used to place
    /// elements on load.
    /// </summary>
    public Vector3 NormalizedScreenPosition; // 0 to 1
    public Vector3 ScreenPosition = new Vector3();
    public ENKUIAnchor Anchor = ENKUIAnchor.Left;
    public enum ENKUIAnchor
    {
        Right,
        Left,
        Top,
        Bottom
    }
}


/* This script is attached to each UI element.
 * It keeps the element's name, anchor and screen position in an TALTADORElement,
 * which is read back from XML during game play to position the UI elements accordingly.
 */
[ExecuteInEditMode]
public class ENKUIElement : MonoBehaviour
{

    public TALTADORElement.ENKUIAnchor Anchor;

    public TALTADORElement mElement = new TALTADORElement();

    // Use this for initialization
    void Start()
    {
        mElement.ObjectName = gameObject.name;
        // Camera.main must exist, including in the editor, or this throws.
        mElement.ScreenPosition = Camera.main.WorldToScreenPoint(transform.position);


    }

    // Update is called once per frame
    // this is used to update the screen position in the editor.
    void Update()
    {
        mElement.ObjectName = gameObject.name;
        mElement.ScreenPosition = Camera.main.WorldToScreenPoint(transform.position);
        mElement.Anchor = Anchor;
        mElement.NormalizedScreenPosition = Camera.main.WorldToViewportPoint(transform.position);
        
    }
}
