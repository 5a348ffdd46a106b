/*
 * Immutable record of one Facebook request: its type, request id, sender and recipient ids and
 * creation time. The private setters fix every value once the constructor has run.
 */
using System;

public class FacebookRequest {
    public FacebookRequestType requestType { get; private set; }
    public string requestId { get; private set; }
    public string fromId { get; private set; }
    public string toId { get; private set; }
    public DateTime createdTime { get; private set; }

    public FacebookRequest(
            FacebookRequestType requestType,
            string requestId,
            string fromId,
            string toId,
            DateTime createdTime
            ) {
        this.requestType = requestType;
        this.requestId = requestId;
        this.fromId = fromId;
        this.toId = toId;
        this.createdTime = createdTime;
    }
}
