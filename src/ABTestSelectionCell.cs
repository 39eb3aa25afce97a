/*
 * Builds one option row per code under a root for a named test and tracks which code is chosen.
 * Rows call back into OptionSelected, which clears every highlight and records the code, and the
 * row then highlights itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ABTestSelectionCell : MonoBehaviour
{
    [SerializeField] private GameObject m_prefabOption;
    [SerializeField] private Text m_testName;
    [SerializeField] private Transform m_optionItemRoot;

    private List<ABTestOptionItem> m_optionItems = new List<ABTestOptionItem>();
    private string m_selectedCode;
    private string m_abTest;

    public void Initialise(string abTest, string[] codes)
    {
        m_abTest = abTest;
        m_testName.text = abTest;

        foreach(var code in codes)
        {
            var go = Instantiate(m_prefabOption);
            var optionItem = go.GetComponent<ABTestOptionItem>();
            optionItem.transform.SetParent(m_optionItemRoot, false);

            optionItem.Initialise(code, OptionSelected);
            m_optionItems.Add(optionItem);

            // Only the first code is preselected while nothing is chosen; with an empty codes
            // array the selection stays null.
            if (m_selectedCode == null)
            {
                m_selectedCode = code;
                optionItem.Select();
            }
        }
    }

    private void OptionSelected(string selectedCode)
    {
        foreach(var optionItem in m_optionItems)
        {
            optionItem.Deselect();
        }

        // No highlight is set here; the pressed row calls Select after this returns.
        m_selectedCode = selectedCode;
    }

    public string GetABTest()
    {
        return m_abTest;
    }

    public string GetSelectedCode()
    {
        return m_selectedCode;
    }
}
