using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELVEVIO.Tests
{
    // Runs the stand-in connection server (stubs/ServidorConexao) on the given prefixes while the test lasts.
    public class ServidorTeste : IDisposable
    {
        public const string Banco = "Host=localhost;Username=postgres;Password=postgres;Database=postgres";
        readonly Process processo;

        public ServidorTeste(params string[] prefixos)
        {
            if (Form1.form1 == null)
                new Form1();
            Form1.form1.ConexaoUtilizar = 0;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServidorConexao.exe");
            processo = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + Banco + "\" " + string.Join(" ", prefixos)) { UseShellExecute = false });
            foreach (string prefixo in prefixos)
            {
                Uri uri = new Uri(prefixo);
                for (int i = 0; ; i++)
                {
                    try { using (new TcpClient(uri.Host, uri.Port)) break; }
                    catch (SocketException) { if (i == 100) throw; Thread.Sleep(100); }
                }
            }
        }

        public static void Executar(string sql)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(Banco))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            processo.Kill();
            processo.WaitForExit();
        }
    }

    // Server 1 and the web service, for the tests of the calls themselves.
    public class ServidorPrincipal : ServidorTeste
    {
        public ServidorPrincipal() : base("http://servidor1.example:5001/", "http://servidor3.example:2020/") { }
    }
}
