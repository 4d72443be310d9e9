/*
 * On start, downloads the XML at ContestCheckerXML. It takes the trimmed inner XML of the second
 * child of the first child of the document's first node and stores it in PlayerPrefs under
 * IsContestAvail.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class ContestChecker : MonoBehaviour {

    public string ContestCheckerXML;
    private XmlDocument xmldoc;

    public string[] DataFrmXml;

	// Use this for initialization
	void Start () {
        

        DataFrmXml = new string[1];

        Download();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void Download()
    {
        StartCoroutine(FinishDownload(ContestCheckerXML));
    }

    IEnumerator FinishDownload(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed download keeps the flag stored before.
        if (www.error != null)
        {
            yield break;
        }

        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops the parser from fetching external entities or DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(www.text);
        xmldoc = doc;

        DataFrmXml[0] = xmldoc.ChildNodes[0].ChildNodes[0].ChildNodes[1].InnerXml.Trim();

        PlayerPrefs.SetString("IsContestAvail", DataFrmXml[0]);
    }
}
