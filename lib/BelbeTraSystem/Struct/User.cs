namespace BelbeTraSystem.Struct
{
    /// <summary>
    /// A user with the organization the user belongs to and the user's contacts.
    /// </summary>
    public struct User
    {
        public string userKey;
        public string userName;
        public string organizaionKey;
        public string organizationName;
        public string organizationFullName;
        public string employee_id;
        public string telephone;
        public string email;
        public string mobile_phone;
    }
}
