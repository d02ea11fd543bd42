/*
 * Fills an orbital dropdown with the orbitals listed for an element and keeps a 3D orbital model
 * matched to the selection. A table maps each orbital name to the smallest atomic number at which
 * it is offered. UpdateOrbitalList resets the model's scale state, rebuilds the options from that
 * table and selects the last one. Both the listener added in Start and the direct call send the
 * chosen option's text to the model controller through OnDropdownChanged.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class OrbitalManager : MonoBehaviour
{
    [Header("UI Links")]
    [SerializeField] private TMP_Dropdown dropdown;
    [SerializeField] private OrbitalModelController modelController;

    // 軌道の解禁順序（解禁される原子番号）
    private readonly Dictionary<string, int> orbitalUnlockTable = new Dictionary<string, int>
    {
        // 第1周期
        {"1s", 1},
        // 第2周期
        {"2s", 3}, {"2px", 5}, {"2py", 6}, {"2pz", 7},
        // 第3周期
        {"3s", 11}, {"3px", 13}, {"3py", 14}, {"3pz", 15},
        // 第4周期
        {"4s", 19}, {"3dxy", 21}, {"3dyz", 22}, {"3dxz", 23}, {"3dx2-y2", 24}, {"3dz2", 25},
        {"4px", 31}, {"4py", 32}, {"4pz", 33},
        // 第5周期
        {"5s", 37}, {"4dxy", 39}, {"4dyz", 40}, {"4dxz", 41}, {"4dx2-y2", 42}, {"4dz2", 43},
        {"5px", 49}, {"5py", 50}, {"5pz", 51},
        // 第6周期
        {"6s", 55}, {"4fz3", 57}, {"4fxz2", 58}, {"4fyz2", 59}, {"4fz(x2-y2)", 60}, {"4fxyz", 61}, {"4fx(x2-3y2)", 62}, {"4fy(3x2-y2)", 63},
        {"5dxy", 71}, {"5dyz", 72}, {"5dxz", 73}, {"5dx2-y2", 74}, {"5dz2", 75},
        {"6px", 81}, {"6py", 82}, {"6pz", 83},
        // 第7周期
        {"7s", 87}, {"5fz3", 89}, {"5fxz2", 90}, {"5fyz2", 91}, {"5fz(x2-y2)", 92}, {"5fxyz", 93}, {"5fx(x2-3y2)", 94}, {"5fy(3x2-y2)", 95},
        {"6dxy", 103}, {"6dyz", 104}, {"6dxz", 105}, {"6dx2-y2", 106}, {"6dz2", 107},
        {"7px", 113}, {"7py", 114}, {"7pz", 115}
    };

    void Start()
    {
        dropdown.onValueChanged.AddListener(OnDropdownChanged);
    }

    public void UpdateOrbitalList(int atomicNumber)
    {
        // 状態クリア
        modelController.ResetScaleState();

        dropdown.ClearOptions();
        List<string> newOptions = new List<string>();

        foreach (var pair in orbitalUnlockTable)
        {
            // An orbital is kept once the atomic number reaches its table entry; for 6 that is 1s,
            // 2s, 2px and 2py.
            if (atomicNumber >= pair.Value)
            {
                newOptions.Add(pair.Key);
            }
        }

        // An atomic number below 1 still gets 1s, so the dropdown is never left empty.
        if (newOptions.Count == 0) newOptions.Add("1s");

        dropdown.AddOptions(newOptions);
        int lastIndex = newOptions.Count - 1;
        dropdown.value = lastIndex;
        // Called directly because setting value to the same index as before raises no change
        // event, yet the model still has to show the orbital from the new list.
        OnDropdownChanged(lastIndex);
    }

    private void OnDropdownChanged(int index)
    {
        string selectedName = dropdown.options[index].text;
        modelController.ShowOrbital(selectedName);
    }
}
