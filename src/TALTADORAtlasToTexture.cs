/*
 * Loads an XML atlas description from Resources into a list of named UV rectangles and steps
 * CurrentIndex through it. Reading is lazy: nextAsset or previousAsset parses the file whenever
 * readingDone is false. forceInfoUpdate clears that flag so the next step re-reads the file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;

[ExecuteInEditMode]
public class TALTADORAtlasToTexture : MonoBehaviour
{
	public class TALTADORUnityAssetInfo
	{
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create these objects.
		/// </summary>
		public TALTADORUnityAssetInfo(){}
		public string Name { get; set; }
		public TALTADORFramesAnimation.RectangleF UVRect { get; set; }
	}
	
	public class TALTADORUnityAssets
	{
		public TALTADORUnityAssets(){}
		public string AtlasName { get; set; }
		public List<TALTADORUnityAssetInfo> unityAssets = new List<TALTADORUnityAssetInfo>();
	}
	
	Material Material;
	public string AssetsFile;
	
	float currentRatio = 1;
	int tempIndex = -1;
	public int CurrentIndex;
	TALTADORUnityAssets assets;
	bool readingDone;	
	float matRatio = 1;
	public bool FlipX;
	public bool FlipY;
	public float AspectScale = 1;
	// Use this for initialization
	void Start ()
	{
	}

	void readAtlasFile()
	{
		if(AssetsFile == string.Empty)
			return ;
		List<Type> types = new List<Type>();
		types.Add(typeof(TALTADORUnityAssetInfo));
		types.Add(typeof(TALTADORUnityAssets));
		TextReader reader = null;
		
		// create the deserializer, passing it the extra types 
		XmlSerializer ser = new XmlSerializer(typeof(TALTADORUnityAssets), types.ToArray());
		
		// do the deserialization 
		TextAsset textAsset = Resources.Load(AssetsFile, typeof (TextAsset)) as TextAsset;
		reader = new StringReader (textAsset.text);

		assets = (TALTADORUnityAssets)ser.Deserialize(reader);
		readingDone = true;
	}
	// Update is called once per frame
	void Update ()
	{
	}

	public void nextAsset()
	{
		if(!readingDone)
			readAtlasFile();
		CurrentIndex++;
		// Wraps forward: with three entries, index 2 becomes 3 and then 0.
		if(CurrentIndex > assets.unityAssets.Count - 1)
			CurrentIndex = 0;
	}

	public void previousAsset()
	{
		if(!readingDone)
			readAtlasFile();
		CurrentIndex--;
		// Wraps backward: with three entries, index 0 becomes -1 and then 2.
		if(CurrentIndex < 0)
			CurrentIndex = assets.unityAssets.Count - 1;
	}

	public void forceInfoUpdate()
	{
		readingDone = false;
		// Also caches the renderer's shared material.
		Material = base.renderer.sharedMaterial;
	}
}
