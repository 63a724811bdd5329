/*
 * Extension methods on IObjectSender that wrap a request name, destination, destination id and
 * payload into an ObjectIdentifier and pass it to SendObject. The helpers are layered: JoinAGame
 * and SendNewGame go through SendAppRequest, which fixes the destination to "Destination_App" and
 * calls SendRequest. ReflectData, ChangePlayerState and SendLogin call SendRequest directly with
 * fixed request and destination strings.
 */
using System;
using GCSi.protocols;

namespace GBusinessLibrary.Common
{
    public static class IObjectExtensions
    {
        /// <summary>
        /// sends request to the server
        /// </summary>
        /// <param name="sender">sender object : IObjectSender</param>
        /// <param name="request">request string</param>
        /// <param name="dest">destination string</param>
        /// <param name="did">destination id string</param>
        /// <param name="data">data object</param>
        public static void SendRequest(this IObjectSender sender, String request, String dest, String did, Object data)
        {
            ObjectIdentifier obj = new ObjectIdentifier(request, dest, did, data);
            sender.SendObject(obj);
        }

        public static void SendAppRequest(this IObjectSender sender, String request, String apid, Object data)
        {
            // apid becomes the destination id of the ObjectIdentifier.
            sender.SendRequest(request, "Destination_App", apid, data);
        }

        public static void SendLogin(this IObjectSender sender, LoginIdentifier login)
        {
            sender.SendRequest("Connection_Login", "Destination_Login", "NO_ID", login);
        }
        
        public static void JoinAGame(this IObjectSender sender, String rid, Int32 side)
        {
            // rid is the destination id, and side travels as the boxed Int32 payload.
            sender.SendAppRequest("Okey_Game_Join", rid, side);
        }

        public static void SendNewGame(this IObjectSender sender, ApplicationIdentifier newgamei)
        {
            // The destination id is the literal "NO_ID" rather than a caller-supplied id.
            sender.SendAppRequest("Application_Start", "NO_ID", newgamei);
        }

        public static void ReflectData(this IObjectSender sender, String did, Object data)
        {
            // This gives the same result as SendAppRequest("Okey_Reflect_Observers", did, data).
            sender.SendRequest("Okey_Reflect_Observers", "Destination_App", did, data);
        }

        public static void ChangePlayerState(this IObjectSender sender, String did, Int32 state)
        {
            sender.SendRequest("Okey_Change_State", "Destination_App", did, state);
        }
    }
}
