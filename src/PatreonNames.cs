using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Credits animation: while EnablePatreonAnimation is set, sends up the next supporter name about
/// once a second, going round the list.
/// </summary>
public class PatreonNames : MonoBehaviour
{
    public bool EnablePatreonAnimation;
    public PatreonName NameTemplate; //inactive template under this object
    public List<string> Names = new List<string>();

    private List<PatreonName> ActiveNames = new List<PatreonName>();
    private int NameIndex;
    private float TimePass;

    void Update()
    {
        if (!EnablePatreonAnimation || Names.Count == 0)
        {
            return;
        }

        TimePass += Time.deltaTime;
        if (TimePass > 1f)
        {
            TimePass = 0f;

            PatreonName _name = Instantiate(NameTemplate, transform);
            _name.SetName(Names[NameIndex]);
            _name.gameObject.SetActive(true);
            NameIndex = (NameIndex + 1) % Names.Count;

            // Names that have already destroyed themselves are dropped from the list.
            ActiveNames.RemoveAll(n => !n);
            ActiveNames.Add(_name);
        }
    }

    public void ClearNames()
    {
        foreach (PatreonName _name in ActiveNames)
        {
            if (_name)
            {
                Destroy(_name.gameObject);
            }
        }
        ActiveNames.Clear();
    }
}
