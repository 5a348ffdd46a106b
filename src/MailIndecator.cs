/*
 * Shows a mail count as text, and hides the whole object unless the count is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailIndecator : MonoBehaviour {

    public Text textField;

    public void SetView(int numOfMail) {
        textField.text = numOfMail.ToString();
        this.gameObject.SetActive(numOfMail > 0);
    }
}
