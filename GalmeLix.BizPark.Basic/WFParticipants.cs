/*
 * Gathers workflow participants under a display name, keeping at most one entry per user id by
 * tracking ids in a separate list.
 */
using System;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
    public class WFParticipants
    {
        string _displayName = string.Empty;
        IList<WFParticipant> _users = new List<WFParticipant>();
        IList<string> _wfTaskUser = new List<string>();
        public void AddUser(WFParticipant user)
        {
            // A repeated user id is ignored, so the first participant added for an id is the one
            // kept.
            if (_wfTaskUser.Contains(user.Userid))
                return;
            _wfTaskUser.Add(user.Userid);
            _users.Add(user);
        }
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        public IList<WFParticipant> Users
        {
            get { return _users; }
        }
    }
}
