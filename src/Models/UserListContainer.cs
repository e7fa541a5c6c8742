/*
 * Plain data holders for a list of users, each with ID, name, type and authority kept as strings.
 * The list starts empty rather than null.
 */
using System.Collections.Generic;

namespace ZenroZa.Models
{
    public class UserListContainer
    {
        public List<User> UserList { get; set; } = new List<User>();
    }

    public class User
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string UserType { get; set; }
        public string Authority { get; set; }
    }
}
