using System;
using System.Data.SqlClient;

namespace ZenraVik
{
    /// <summary>
    /// Definición de una conexión a SQL Server: servidor, base de datos y credenciales, leídos de
    /// una cadena de conexión y vueltos a componer en <see cref="CadenaConexion"/>.
    /// </summary>
    public class DefConexionSQL
    {
        private readonly SqlConnectionStringBuilder _cadena;

        /// <summary>
        /// Una cadena nula o vacía da una definición vacía; una cadena mal formada lanza excepción.
        /// </summary>
        public DefConexionSQL(string cadenaConexion)
        {
            _cadena = new SqlConnectionStringBuilder(cadenaConexion);
        }

        public string ServerName
        {
            get { return _cadena.DataSource; }
            set { _cadena.DataSource = value; }
        }

        public string DatabaseName
        {
            get { return _cadena.InitialCatalog; }
            set { _cadena.InitialCatalog = value; }
        }

        /// <summary>
        /// Con seguridad integrada devuelve el usuario de Windows. Sin usuario se pasa a seguridad
        /// integrada.
        /// </summary>
        public string UserName
        {
            get { return _cadena.IntegratedSecurity ? Environment.UserDomainName + "\\" + Environment.UserName : _cadena.UserID; }
            set
            {
                if (string.IsNullOrEmpty(value)) { _cadena.Remove("User ID"); _cadena.IntegratedSecurity = true; }
                else { _cadena.UserID = value; _cadena.Remove("Integrated Security"); }
            }
        }

        public string Password
        {
            get { return _cadena.Password; }
            set { if (string.IsNullOrEmpty(value)) _cadena.Remove("Password"); else _cadena.Password = value; }
        }

        public bool SeguridadIntegrada
        {
            get { return _cadena.IntegratedSecurity; }
        }

        public string CadenaConexion
        {
            get { return _cadena.ConnectionString; }
        }
    }
}
