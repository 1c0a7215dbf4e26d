/*
 * Loads the roulette ball paths from XML resources and keeps them in one shared list. loadBallPath
 * clears the list and fills it with one list of RL_BallPathData per file; loadXml builds each of
 * those lists from the node elements under the path root.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class RL_XmlData
{
    /// <summary>
    /// Outer list has one entry per path file, in file order; each inner list holds that path's
    /// nodes in document order.
    /// </summary>
    List<List<RL_BallPathData>> _ballPathDataList = new List<List<RL_BallPathData>>();

    /// <summary>
    /// Each construction overwrites the shared instance, so getInstance returns the most recently
    /// built one.
    /// </summary>
    public RL_XmlData()
    {
        _instance = this;
    }

    private static RL_XmlData _instance = null;
    public static RL_XmlData getInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RL_XmlData();
            }
            return _instance;
        }
    }

    public List<List<RL_BallPathData>> vecBallPath
    {
        get { return _ballPathDataList; }
    }

    public List<List<RL_BallPathData>> loadBallPath()
    {
        _ballPathDataList.Clear();

        // Indexes 0 to 29 load files, and 30 is skipped. Names are padded to three digits: index 5
        // gives "Xml/ballpath005" and 12 gives "Xml/ballpath012".
        for (int index = 0; index <= 30; index++)
        {
            if (index == 30)
            {
                continue;
            }
            TextAsset file_bp = (TextAsset)Resources.Load("Xml/ballpath0" + (index < 10 ? "0" : string.Empty) + index.ToString());
            _ballPathDataList.Add(loadXml(file_bp));
        }
        Debug.Log("load end");
        return _ballPathDataList;
    }

    private List<RL_BallPathData> loadXml(TextAsset xmlFile)
    {
        List<RL_BallPathData> result = new List<RL_BallPathData>();

        XmlDocument doc = new XmlDocument();
        // With no resolver, external references in the XML are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml(xmlFile.text);

        XmlNodeList nodes = doc.SelectNodes(string.Format("/path/{0}", "node"));

        foreach (XmlElement node in nodes)
        {
            int x = int.Parse(node.GetAttribute("x"));
            int y = int.Parse(node.GetAttribute("y"));

            string tmpStrJump = node.GetAttribute("jump");
            string tmpStrSound = node.GetAttribute("sound");

            // GetAttribute returns an empty string for a missing attribute, so a missing jump or
            // sound becomes 0. x and y must be present and integral, or int.Parse throws.
            float tmpJump = tmpStrJump == string.Empty ? 0 : float.Parse(tmpStrJump);
            int tmpSound = tmpStrSound==string.Empty?0:int.Parse(tmpStrSound);
            RL_BallPathData path = new RL_BallPathData(x, y, 0, tmpJump, tmpSound);         
            result.Add(path);
        }
        doc = null;
        return result;
    }
}
