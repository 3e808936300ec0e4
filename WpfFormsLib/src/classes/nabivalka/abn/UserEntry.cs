/*
 * Holds one user record. It is built empty with Id -1, copied from another entry, or filled from a
 * dictionary keyed by column name.
 */
using System;
using System.Collections.Generic;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// структура в таблице NBVL_USER
    /// </summary>
    public class UserEntry
    {
        public const string DA = "да";
        public const string NET = "нет";
        private int id;

        public UserEntry()
        {
            // Id -1 marks an entry that was neither copied nor filled from a dictionary.
            Id = -1;
        }

        public bool Updated { get; set; }

        /// <summary>
        /// Copies the id, AbnId, name, login, role and deletion time; Updated, PresentDBUser and
        /// PresentLogin keep their defaults.
        /// </summary>
        public UserEntry(UserEntry u) : this()
        {
            Id = u.Id;
            AbnId = u.AbnId;
            Name = u.Name;
            Login = u.Login;
            RoleId = u.RoleId;
            Deleted = u.Deleted; 
        }

        public UserEntry(Dictionary<string, object> m) : this()
        {
            // Direct unboxing casts: each key must exist and hold exactly the cast type, otherwise
            // an exception is thrown.
            Id = (int) m["USR_ID"];
            AbnId = (int) m["USR_ABN_ID"];
            Name = (string) m["USR_NAME"];
            Login = (string) m["USR_LOGIN"];
            RoleId = (int) m["USR_ROLE_ID"];
            Deleted = (DateTime?) m["USR_DELETED"];
        }

        public int AbnId { get; set; }

        public override string ToString()
        {
            return Name + ", Login: " + Login + ", abnid: "  + AbnId.ToString();
        }

        public DateTime? Deleted { get; set; }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name { get; set; }
        public string Login { get; set; }
        public int RoleId { get; set; }


        public string PresentDBUser { get; set; }

        public string PresentLogin { get; set; }
    }
}
