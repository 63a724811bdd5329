/*
 * Shows connection and login progress on the LoginControl. The constructor wires the control's
 * login request straight to ConnectionProxy's handler. The five connection and login notifications
 * set ConnectionData's status text and IsActive flag on the control's Dispatcher.
 */
using System.Collections.Generic;
using GBusinessLibrary.Connection.Model;
using BrateTo.Common;
using BrateTo.Main;
using PureMVC.Interfaces;
using PureMVC.Patterns;


namespace GBusinessLibrary.Connection.View
{
    public class ConnectionMediator : PureMVC.Patterns.Mediator
    {
        public new const string NAME = "ConnectionMediator";

        public LoginControl LoginControl
        {
            get { return ViewComponent as LoginControl; }
        }

        public ConnectionMediator(LoginControl viewComponent)
            : base(NAME, viewComponent)
        {
            // ConnectionProxy must already be registered with the Facade when this mediator is
            // built, since its handler is attached here.
            var proxy = Facade.RetrieveProxy(ConnectionProxy.NAME) as ConnectionProxy;
            LoginControl.OnRequestLogin += proxy.LoginControl_OnRequestLogin;
        }

        public override IList<string> ListNotificationInterests()
        {
			return new List<string> { "Login_Failure", "Login_Successfull",
                                      "Connection_Failure", "Connection_Successfull",
                                      "Connection_Connecting" };                                      
        }

        public override void HandleNotification(INotification notification)
        {
            var proxy = Facade.RetrieveProxy(ConnectionProxy.NAME) as ConnectionProxy;
            // Queues the update on LoginControl's Dispatcher; the proxy is looked up before
            // queuing.
            LoginControl.Dispatcher.BeginInvoke(() =>
                                                    HandleNotificationSafe(notification, proxy));
        }

        public void HandleNotificationSafe(INotification notification, ConnectionProxy proxy)
        {
            switch (notification.Name)
            {
                case "Login_Failure":
                    proxy.ConnectionData.ConnectionStatus = "Login Fail";
                    proxy.ConnectionData.IsActive = true;
                    break;
                case "Login_Successfull":
                    proxy.ConnectionData.ConnectionStatus = "Login Success";
                    proxy.ConnectionData.IsActive = true;
                    break;
                case "Connection_Connecting":
                    proxy.ConnectionData.ConnectionStatus = "Connecting..";
                    // IsActive goes false only here. Failures and login results set it back to
                    // true.
                    proxy.ConnectionData.IsActive = false;
                    break;
                case "Connection_Successfull":
                    // IsActive is left unchanged, so after Connection_Connecting it stays false
                    // until a login result or a failure arrives.
                    proxy.ConnectionData.ConnectionStatus = "Connection Success";
                    break;
                case "Connection_Failure":
                    // The body is appended as text; a null body adds nothing after the space.
                    proxy.ConnectionData.ConnectionStatus = "Connection Fail " + notification.Body;
                    proxy.ConnectionData.IsActive = true;
                    break;
            }
        }
    }
}
