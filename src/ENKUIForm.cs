using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Repositions tagged UI elements from an XML layout stored under Resources/GeneratedUI/&lt;scene
/// name&gt;.
/// </summary>
public class ENKUIForm : MonoBehaviour
{
    public bool LoadUI;
    private List<TALTADORElement> data;


    private bool isLoaded = false;

    // Use this for initialization
    void Start()
    {

    }

    // this will load existing ui form from the xml
    public void LoadUIForm()
    {
        // get the current level name
        try
        {
            string levelName = Application.loadedLevelName;
            // load the form based on level name.
            string path = "GeneratedUI/" + levelName;

            // A scene without a layout file logs and returns, leaving the elements where they are.
            TextAsset ta = (TextAsset)Resources.Load(path, typeof(TextAsset));
            if (ta == null)
            {
                Debug.Log("Null");
                return;
            }

            //load it into the list.
            XmlSerializer xs = new XmlSerializer(typeof(List<TALTADORElement>));
            StringReader sr = new StringReader(ta.text);

            data = (List<TALTADORElement>)xs.Deserialize(sr);
            //then update the UI by algned to the screen position.
            updateUI();
            Debug.Log("Load Completed");
        }
        catch (Exception ex)
        {
            // Any parse or placement error is only logged, so a malformed file leaves the layout
            // partly applied.
            Debug.Log(ex);
        }
    }

    // Update the UI based on the Screen Position that is loaded from the XML.
    private void updateUI()
    {
        // Search all the ENKUIElement in the current scene, hidden panels included; the list also
        // holds assets and hidden objects. A prefab asset is never active in a hierarchy, though it
        // and its parents are all active themselves.
        GameObject[] allObjs = Resources.FindObjectsOfTypeAll<GameObject>();

        List<ENKUIElement> allUIElements = new List<ENKUIElement>();
        foreach (GameObject g in allObjs)
        {
            bool inScene = g.activeInHierarchy;
            for (Transform t = g.transform; !inScene && t != null; t = t.parent)
                inScene = !t.gameObject.activeSelf;
            if (g.GetComponent<ENKUIElement>() != null && inScene && (g.hideFlags & HideFlags.HideInHierarchy) == 0)
            {
                allUIElements.Add(g.GetComponent<ENKUIElement>());
            }
        }
        // match each of the element to the one in the loaded form
        // if the same then position it to the corresponding position
        foreach (TALTADORElement e in data)
        {
            foreach (ENKUIElement ui in allUIElements)
            {

                // Every element sharing a saved name is moved, since matching is by name alone.
                if (ui.gameObject.name == e.ObjectName)
                {

                    Vector3 newPosition = Camera.main.ViewportToWorldPoint(e.NormalizedScreenPosition);
                    Debug.Log(newPosition);
                    ui.gameObject.transform.position = newPosition;
                }
            }
        }
    }

    public void GenerateUIForm()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Loads once, on the first frame after LoadUI becomes true.
        if (!isLoaded && LoadUI)
        {
            isLoaded = true;
            LoadUIForm();
        }
    }
}
