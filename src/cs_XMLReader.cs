/*
 * Loads the test XML text asset from Resources in Awake. It answers lookups by XPath under
 * Data/Stage elements whose name attribute matches the level. GetTime returns a stage's Time text,
 * and GetLine returns a dialogue node's text; GetImage parses that same text as an integer.
 * GetLineColor builds a per-character colour array from a TextColor node. Failed string lookups
 * return "failed", GetImage returns 0, and GetLineColor falls back to all white.
 */
using UnityEngine;
using System.Xml;

public class cs_XMLReader : cs_Singleton<cs_XMLReader>
{
    private XmlDocument xml;
    public int maxLines;
    string failedText = "failed";
    public int collectableCount = 0;
    // Use this for initialization
    void Awake()
    {
        TextAsset textAssets = (TextAsset)Resources.Load("test", typeof(TextAsset));
        xml = new XmlDocument();
        xml.LoadXml(textAssets.text);
    }
    // Use this for initialization
    void Start()
    {

    }

    public string GetTime(string levelName)
    {
        try
        {
            string filter = "Data/Stage[@name='" + levelName + "']";
            filter += "/Time";
            string time = xml.SelectSingleNode(filter).InnerText;
            return time;
        }
        catch
        {
            return failedText;
        }
    }

    public string GetLine(string levelName, string type, int ID)
    {
        try
        {
            string filter = "Data/Stage[@name='" + levelName + "']";
            filter += "/Dialogue";
            // The ID, a closing quote and a bracket are appended, so type must supply the step up
            // to an opening quote. For example, type "/Text[@ID='" with ID 2 gives
            // ".../Dialogue/Text[@ID='2']".
            filter = filter + type + ID.ToString() + "']";
            string line = xml.SelectSingleNode(filter).InnerText;
            return line;
        }
        catch
        {
            return failedText;
        }
    }

    public int GetImage(string levelName, string type, int ID)
    {
        try
        {
            string filter = "Data/Stage[@name='" + levelName + "']";
            filter += "/Dialogue";
            filter = filter + type + ID.ToString() + "']";
            string line = xml.SelectSingleNode(filter).InnerText;
            // Text that is not a number also ends in the catch, giving 0.
            return int.Parse(line);
        }
        catch
        {
            return 0;
        }
    }

    public string[] GetLineColor(string levelName, string type, int ID)
    {
        int counter = 0, charCounter = 0;
        string filter = "Data/Stage[@name='" + levelName + "']";
        filter += "/Dialogue";
        filter = filter + type + ID.ToString() + "']";
        // This lookup sits outside the try, so a missing dialogue node throws to the caller
        // instead of falling back to white.
        string line = xml.SelectSingleNode(filter).InnerText;

        foreach (char item in line.ToCharArray())
        {
            ++counter;
        }
        // The array has one slot per character of the dialogue line.
        string[] charColor = new string[counter];

        try
        {
            string filter2 = "Data/Stage[@name='" + levelName + "']";
            filter2 += "/Dialogue";
            filter2 = filter2 + "/TextColor[@ID='" + ID.ToString() + "']";
            string line2 = xml.SelectSingleNode(filter2).InnerText;

            // The colour text holds triplets of start, end and colour, with inclusive indices. For
            // example, "0|4|red|5|9|blue" colours characters 0 to 4 red and 5 to 9 blue.
            // Characters not covered stay null.
            string[] bits = line2.Split('|');
            counter = 0;

            for (int x = 0; x < bits.Length; x += 3)
            {
                for (int y = int.Parse(bits[x]); y <= int.Parse(bits[x + 1]); ++y)
                {
                    charColor[y] = bits[x + 2];
                }
            }
            return charColor;

        }
        catch
        {
            // Any bad index or number lands here, and the whole array becomes white, discarding
            // colours already set.
            for (int x = 0; x < charColor.Length; ++x)
            {
                charColor[x] = "white";
            }
            return charColor;
        }
    }
			// Update is called once per frame
			void Update () {
				
			}
}
