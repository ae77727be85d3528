// Stand-in (not the real server): replaces the remote connection server (REST, /conexao/...) and the
// SOAP web service conecta_prosolnet.asmx, which can't be had here. It runs the SQL it receives on a
// real PostgreSQL and answers in the encodings comandos_sql reads. ApiKey and Senha are not checked.
// Use: ServidorConexao.exe "<Npgsql connection string>" http://servidor1.example:5001/ [more prefixes]
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;
using Ionic.Zlib;
using Npgsql;

namespace ServidorConexao
{
    class Program
    {
        static string conexao;

        static void Main(string[] args)
        {
            conexao = args[0];
            HttpListener ouvinte = new HttpListener();
            foreach (string prefixo in args.Skip(1))
                ouvinte.Prefixes.Add(prefixo);
            ouvinte.Start();
            Console.WriteLine("ServidorConexao ouvindo em " + string.Join(" ", args.Skip(1)));
            while (true)
            {
                HttpListenerContext contexto = ouvinte.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Atender(contexto));
            }
        }

        static void Atender(HttpListenerContext contexto)
        {
            string corpo, resposta;
            using (StreamReader leitor = new StreamReader(contexto.Request.InputStream, Encoding.UTF8))
                corpo = leitor.ReadToEnd();
            string caminho = contexto.Request.Url.AbsolutePath;
            bool soap = caminho.EndsWith("/conecta_prosolnet.asmx");
            contexto.Response.ContentType = soap ? "text/xml; charset=utf-8" : "text/plain; charset=utf-8";
            try
            {
                if (soap)
                    resposta = Soap(contexto.Request.Headers["SOAPAction"].Trim('"'), corpo);
                else
                {
                    string sql = HttpUtility.UrlDecode(Encoding.UTF8.GetString(Convert.FromBase64String(corpo)), Encoding.UTF8);
                    if (caminho == "/conexao/RetornaDataset")
                        resposta = "\"" + Convert.ToBase64String(Consultar(sql)) + "\"";
                    else if (caminho == "/conexao/RetornaUpdate")
                        resposta = Executar(sql).ToString();
                    else if (caminho == "/conexao/RetornaScalar")
                        resposta = Valor(sql).ToString();
                    else
                        throw new Exception("Caminho desconhecido: " + caminho);
                }
            }
            catch (Exception ex)
            {
                contexto.Response.StatusCode = 500;
                resposta = soap ? Envelope("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>") : ex.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(resposta);
            contexto.Response.ContentLength64 = bytes.Length;
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        // SOAP 1.1: SOAPAction names the method; its one parameter is the SQL, or an array of SQL joined with ';'.
        static string Soap(string acao, string corpo)
        {
            string metodo = acao.Substring(acao.LastIndexOf('/') + 1);
            XmlDocument documento = new XmlDocument();
            documento.LoadXml(corpo);
            XmlNode parametro = documento.GetElementsByTagName(metodo, "http://tempuri.org/")[0].SelectSingleNode("*");
            XmlNodeList itens = parametro.SelectNodes("*");
            string sql = itens.Count > 0 ? string.Join(";", itens.Cast<XmlNode>().Select(n => n.InnerText)) : parametro.InnerText;
            string resultado;
            if (metodo == "banco_select" || metodo == "banco_select_multiplo")
                resultado = Convert.ToBase64String(Consultar(sql));
            else if (metodo == "banco_scalar")
                resultado = Valor(sql).ToString();
            else if (metodo == "banco_update" || metodo == "banco_update1")
                resultado = Executar(sql).ToString();
            else
                throw new Exception("Método desconhecido: " + metodo);
            return Envelope("<" + metodo + "Response xmlns=\"http://tempuri.org/\"><" + metodo + "Result>" + resultado + "</" + metodo + "Result></" + metodo + "Response>");
        }

        static string Envelope(string conteudo)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + conteudo + "</soap:Body></soap:Envelope>";
        }

        // Every result set, one table each, as gzipped DataSet XML with its schema.
        static byte[] Consultar(string sql)
        {
            DataSet ds = new DataSet();
            using (NpgsqlConnection con = new NpgsqlConnection(conexao))
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(sql, con))
                da.Fill(ds);
            MemoryStream memoria = new MemoryStream();
            using (GZipStream gzip = new GZipStream(memoria, CompressionMode.Compress))
                ds.WriteXml(gzip, XmlWriteMode.WriteSchema);
            return memoria.ToArray();
        }

        static long Executar(string sql)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(conexao))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        static long Valor(string sql)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(conexao))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }
    }
}
