/*
 * Opens the user's mail client through a mailto link with an escaped subject and body.
 */
using UnityEngine;

public class BlEmail {
    public static void SendEmail( string mailTo, string subjectContext, string bodyContext ) {
        var mailAddress = mailTo;
        var subject = MyEscapeURL(subjectContext);
        var body = MyEscapeURL(bodyContext);
        Application.OpenURL("mailto:" + mailAddress + "?subject=" + subject + "&body=" + body);
    }

    private static string MyEscapeURL(string url){
        return WWW.EscapeURL( url ).Replace ("+","%20");
    }
}
