/*
 * A serializable holder for one user string, which starts empty rather than null and is read and
 * written unchecked through USER.
 */
using System;

namespace Misafen.Configuration
{
    [Serializable]
    public class UserLicence
    {
        private string _user = string.Empty;

        public UserLicence()
        {
        }

        public string USER
        {
            get { return _user; }
            set { _user = value; }
        }
    }
}
