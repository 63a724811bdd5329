/*
 * Model that holds a GameOptions instance, which stays null until assigned.
 */
using GBusinessLibrary.Common;

namespace GBusinessLibrary.Main.Model
{
    public class SideOptions : SimpleNotifier
    {
        public GameOptions GameOptions { get; set; }

        public SideOptions()
        {
        }
    }
}
