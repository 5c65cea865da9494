/*
 * Declares a contract for showing a collection of RequestedStatus values and for clearing them.
 */
using System.Collections.Generic;
using RubiconServer.Structs;

namespace ValreVia.UI.Models.Interfaces
{
    public interface IStatus
    {
        void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection);
        void ResetStatuses();
    }   
}
