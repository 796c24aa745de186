/*
 * Cycles the MeshRenderer's shared material through the .mat files under AssetsFolder and can
 * resize the object to the texture's aspect ratio. nextAsset and previousAsset scan the folder on
 * first use, wrap the index and load the chosen file through Resources.Load. That only finds files
 * under a Resources folder, given without their extension. updateCurrentAsset is a separate call
 * that sets the scale from the current material's main texture.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class TALTADORTextureHolder : MonoBehaviour
{
    public string AssetsFolder = String.Empty;
    public float AspectScale = 1f;

    private Material CurrentMaterial = null;

    public bool FlipX = false;
    public bool FlipY = false;
    public string CurrentMaterialName = String.Empty;

    private string[] allfiles = null;
    private int CurrentIndex = 0;

    private float matRatio = 1f;

    void Start()
    {
        CurrentMaterial = renderer.sharedMaterial;
 
    }

    /// <summary>
    /// Lists the .mat files under AssetsFolder (paths such as "Assets/Resources/Mats/A.mat").
    /// </summary>
    public void updateMaterialsFolders()
    {
        allfiles = System.IO.Directory.GetFiles(AssetsFolder, "*.mat", System.IO.SearchOption.AllDirectories);
    }



    void Update()
    {
        
    }

    public void updateCurrentAsset()
    {
        try
        {
            // Height divided by width: a texture 512 high and 1024 wide gives 0.5, so the y scale
            // becomes 0.5 × AspectScale.
            matRatio = (float)CurrentMaterial.mainTexture.height / CurrentMaterial.mainTexture.width;
            Debug.Log("ratio:" + matRatio);
            int flipX = 1;
            int flipY = 1;

            if (FlipX)
                flipX = -1;
            if (FlipY)
                flipY = -1;

            // A negative axis scale mirrors the object along that axis.
            this.transform.localScale = new Vector3(1 * flipX * AspectScale, 1 * matRatio * flipY * AspectScale, 1);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    public void nextAsset()
    {
        if (allfiles == null)
            updateMaterialsFolders();
        // The index wraps forward: with 3 files, index 2 goes to 0.
        if (CurrentIndex < allfiles.Length - 1)
        {
            CurrentIndex++;
        }
        else
        {
            CurrentIndex = 0;
        }

        updateMaterial();
    }

    private void updateMaterial()
    {
        // Turns a listed path into a Resources path, for example "Assets/Resources/Mats/A.mat"
        // into "Mats/A", and changes backslashes into forward slashes.
        string fileName = allfiles[CurrentIndex].Replace("Assets/Resources/", String.Empty);
        Debug.Log(fileName);
        string fileNameWithoutExt = fileName.Replace(".mat", String.Empty);
        fileNameWithoutExt = fileNameWithoutExt.Replace("\\", "/");
        Debug.Log(fileNameWithoutExt);
        CurrentMaterialName = fileNameWithoutExt;
        Material material = Resources.Load(fileNameWithoutExt, typeof(Material)) as Material;
        // When loading fails, CurrentMaterialName already holds the new name while the renderer
        // keeps its old material.
        if (material == null)
        {
            Debug.Log("Material not found");
            return;
        }

        this.renderer.sharedMaterial = material;
        CurrentMaterial = renderer.sharedMaterial;
    }

    public void previousAsset()
    {
        if (allfiles == null)
            updateMaterialsFolders();
        if (CurrentIndex > 0)
        {
            CurrentIndex--;
        }
        else
        {
            // The index wraps backward from 0 to the last file.
            CurrentIndex = allfiles.Length - 1;
        }
        updateMaterial();
    }
}
