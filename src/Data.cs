/*
 * Parses the assigned XML text asset once in Awake and exposes the document through a singleton.
 */
using UnityEngine;
using System.Xml;

public class Data : MonoBehaviour {

    public static Data instance;
    public TextAsset file;

    private XmlDocument xml;

    void Awake()
    {
        instance = this;

        if(xml == null)
        {
            xml = new XmlDocument();
            // With no resolver, external resources the XML refers to are not fetched.
            xml.XmlResolver = null;
        }
        xml.LoadXml(file.text);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public XmlDocument Xml
    {
        get
        {
            return xml;
        }
    }
}
