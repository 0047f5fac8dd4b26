/*
 * Plain data holder pairing a user key with organisation and user names.
 */
using BelbeTraLibrary;
namespace BelbeTra.BLL.Business
{
    public class Helpdesk_OrgUser
    {
        public string UserKey { set; get; }
        public string OrgName { set; get; }
        public string UserName { set; get; }
    }
}
