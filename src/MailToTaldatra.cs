/*
 * Opens the system mail client through a mailto link addressed to a fixed contact address.
 */
using System;
using UnityEngine;

public class MailToTaldatra : MonoBehaviour {
    public void SendMail() {
        String email = "contact@mailhost.example";
        Application.OpenURL("mailto:" + email);
    }
}
