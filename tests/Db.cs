/*
 * Helpers that give each test a new client and direct SQL access to the shared MySQL database.
 * NewCliente goes through the repository's RPX sign-up path, and Execute runs raw statements on
 * rows that the repositories only read.
 */
using System;
using MySql.Data.MySqlClient;
using RPXLib.Data;
using TorbeRia.BdAccess;

namespace Tests
{
    /// <summary>Test helper: new clients, and rows that the repositories only read.</summary>
    public static class Db
    {
        public static DAL.Cliente NewCliente(string nome = "Ana Maria Silva")
        {
            // A new GUID in "N" form keeps the identifier and the e-mail apart from every earlier
            // run's clients.
            var id = Guid.NewGuid().ToString("N");
            return new ClienteRepository().InsertClienteRPX(new RPXAuthenticationDetails
            {
                Identifier = "http://id/" + id,
                Name = new RPXName { Formatted = nome },
                Email = id + "@example.com",
                Address = new RPXAddress { Region = "Porto" }
            });
        }

        public static object Execute(string sql, params object[] values)
        {
            using (var connection = new MySqlConnection("server=127.0.0.1;user id=galvevex;password=galvevex;database=galvevex;charset=utf8mb4"))
            using (var command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++)
                {
                    // Values are bound by position as @p0, @p1 and so on, so the SQL text must use
                    // those names.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                // Only the first column of the first row comes back, and an UPDATE gives no row to
                // return.
                return command.ExecuteScalar();
            }
        }
    }
}
