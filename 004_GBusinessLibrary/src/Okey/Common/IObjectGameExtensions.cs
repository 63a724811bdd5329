/*
 * Okey-specific sender helpers that convert PieceLocation and Piece values to their protocol forms
 * and send them as app requests addressed by id. Finish requests go out as given.
 */
using System;
using System.Text;
using GCSi.protocols;
using GCSi.protocols.applications;
using BrateTo.OkeyControl.Enumerations;
using GBusinessLibrary.Common;
using GBusinessLibrary.Okey.Model;
using GBusinessLibrary.Adapter;

namespace GBusinessLibrary.Okey.Common
{
    public static class IObjectGameExtensions
    {
        public static void PlayTasCek(this IObjectSender sender, String id, PieceLocation where)
        {
            sender.SendAppRequest("Okey_Tas_Cek", id, where.Convert());
        }

        public static void PlayTasAt(this IObjectSender sender, String id, Piece p)
        {
            sender.SendAppRequest("Okey_Tas_At", id, p.Convert());
        }

        public static void PlayTryWin(this IObjectSender sender, String id, OkeyFinishIdentifier f)
        {
            sender.SendAppRequest("Okey_Bit", id, f);
        }
    }
}
