/*
 * On Android, reads /proc/meminfo once a second into RamInfo's statics. When the config's memory
 * view value is "1", it shows a "Memory" button that toggles an overlay with the total, active and
 * free values and the percentage in use.
 */
using UnityEngine;

public class RamInfo {
	
	public static readonly string dataPath = "/proc/meminfo";

    public static int memtotal;
    public static int active;
    public static string all = string.Empty;

    public static string[] GetMemInfoArray() {
        return System.IO.File.ReadAllLines(dataPath);
    }
    public static int Update() {
        all = string.Empty;
        string[] temp = GetMemInfoArray();
        
        foreach (string line in temp) {
            // The key is the first space-separated token, lowercased. Only exact "memtotal:" and
            // "active:" keys match, so lines such as "Active(anon):" are not counted.
            string key = line.Split(' ')[0].ToLower();
            
            if (key == "memtotal:") {
                memtotal = GetNumber(line);
            }
			else if (key == "active:") {
                active = GetNumber(line);
            }
            // The whole file is rebuilt into all on each call.
            all += line + "\n";
        }
        return -1;
    }
    public static int GetNumber(string data) {
        // This takes the first run of digits on the line, for example 3891208 from "MemTotal:
        // 3891208 kB".
        return int.Parse(
            System.Text.RegularExpressions.Regex.Match(data, @"\d+").Value);
    }
}

public class SystemMemoryInfo : MonoBehaviour {
    

    bool isOn = false;
    public int c = 65;
    public int d = 20;
    public int a;
    public int b;
    public int space0 = 22;
    bool Buttton_open = false;
    bool LoadXml = true;
    private string IsMemoryViewopen = string.Empty;
    
	// Use this for initialization
	void Start ()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            InvokeRepeating("Refresh", 0, 1);
        }
	}

    void Refresh() {
        RamInfo.Update();
    }

    void OnGUI() {
        if (isOn)
        {
			GUILayout.Space(space0);
			// Integer division by 1000 drops the remainder, for example 3891208 becomes 3891.
			GUILayout.Label("全部記憶體：" + RamInfo.memtotal / 1000 + " MB");
			GUILayout.Label("已用記憶體：" + RamInfo.active / 1000 + " MB");
			GUILayout.Label("可用記憶體：" + ((RamInfo.memtotal - RamInfo.active) / 1000) + " MB");
			GUILayout.Space(space0);
			// The percentage is computed in float, for example 1945604 out of 3891208 gives
			// "50.0".
			GUILayout.Label("記憶體使用率：" + ((float)RamInfo.active / (float)RamInfo.memtotal * 100).ToString("0.0") + " %");
        }
        if (Application.platform == RuntimePlatform.Android )
        {
            if (Buttton_open == true)
            {
                if (GUI.Button(new Rect(0, 0, c, d), "Memory"))
                {
                    isOn = !isOn;
                }
            }
        }
    }

	void Update() {
        // The config is read every frame until it returns a non-empty value, and then never again.
        // Only "1" turns on the button.
        if (LoadXml==true)
        {
			IsMemoryViewopen = lannelio.GameConfig_IG.instance.GetMemoryView();
			if (IsMemoryViewopen != string.Empty)
			{
                LoadXml = false;
				if (IsMemoryViewopen == "1")
				{
                    Buttton_open = true;
				}
                
			}             
        }
        
	}
}
