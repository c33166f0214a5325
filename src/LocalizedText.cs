/*
 * On Start, replaces the attached Text's content with the Localizator text for key, optionally
 * uppercased; an empty key leaves the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public bool ToUpper;
    public string key;

    private void Start()
    {
        if(!key.Equals(""))
        {
          GetComponent<Text>().text = Localizator.GetTextValue(key);

            if (ToUpper)
            {
                GetComponent<Text>().text = GetComponent<Text>().text.ToUpper();
            }
        }
    }
}
