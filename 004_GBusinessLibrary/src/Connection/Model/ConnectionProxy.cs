/*
 * Turns a login request from the login control into a login message built from the connection
 * data, and handles the server's reply. On a "Login_Success" reply it stores the client's rID in
 * the static CID. It then raises the login-success and connection-established notifications in
 * that order, both carrying the reply data. All other requests are ignored.
 */
using System;
using GBusinessLibrary.Common;
using GBusinessLibrary.Adapter;
using GBusinessLibrary.Connection.Common;
using GCSi.protocols;

namespace GBusinessLibrary.Connection.Model
{
    public class ConnectionProxy : IObjectProxy
    {
        #region Constatnts

        public new const string NAME = "ConnectionProxy";

        #endregion

        #region Accessors
        /// <summary>
        /// Shared by all instances; holds the rID from the latest successful login and is null
        /// before one.
        /// </summary>
        public static string CID;

        public ConnectionData ConnectionData { get { return Data as ConnectionData; } }

        #endregion

        #region Constructors

        public ConnectionProxy(ConnectionData data, IObjectSender sender)
            : base(NAME, data, sender) { }

        #endregion

        #region Methods

        public void LoginControl_OnRequestLogin(object sender, BrateTo.Common.RequestEventArgs args)
        {
            ObjectSender.SendLogin(this.ConnectionData.Convert());
        }
        public override void HandleObject(ObjectIdentifier obj)
        {
            switch (obj.Request)
            {
                case "Login_Success":
                    // The reply data must be a ClientIdentifier, or the cast throws.
                    var client = (GCSi.protocols.ClientIdentifier)obj.Data;
                    CID = client.rID;
                    SendNotification(ConnectionNotifications.LOGIN_SUCCESSFULL, obj.Data);
                    SendNotification(ConnectionNotifications.APP_CONNECTION_ESTABLISHED, obj.Data);
                    break;
            }  
        }
        #endregion
    }
}
