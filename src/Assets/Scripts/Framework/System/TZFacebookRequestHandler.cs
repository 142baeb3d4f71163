/*
 * Holds the sender id and name, creation time and request id of one Facebook request as a plain
 * value type.
 */
using System;
using UnityEngine;


public struct TZFacebookRequestInfo {
    public string senderId;
    public string senderName;

    public DateTime createdTime;
    public string requestId;

    public TZFacebookRequestInfo(
        string _senderId,
        string _senderName,
        DateTime _createdTime,
        string _requestId
       ) {
        senderId = _senderId;
        senderName = _senderName;

        createdTime = _createdTime;
        requestId = _requestId;
    }
}
