/*
 * Sends SQL text from the application either straight to a PostgreSQL database through Npgsql or
 * to a remote service that runs it and returns the results. The constructor picks the route: it
 * probes server ports, stores the chosen base URL in URLUtilizar and records the choice in
 * Form1.form1.ConexaoUtilizar, or, in its other branch, points the conecta client at a reachable
 * host and rebuilds the configured connection string. The public RetornaDataSet, RetornaScalar and
 * RetornaUpdate methods then choose the local, HTTP or conecta path from banco_local and
 * utilizar_linux. Remote result sets arrive as gzip-compressed DataSet XML, which BytesToDataSet
 * turns back into a DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.IO;
using System.Net;
using Npgsql;
using System.Net.Sockets;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ionic.Zlib;
namespace MELVEVIO
{
    /// <summary>
    /// One instance holds the routing decision made by its constructor, so every query method
    /// depends on the constructor having run first.
    /// </summary>
    public class comandos_sql
    {
        
        /// <summary>
        /// Replaced by a new connection on every local call and closed and disposed in that call's
        /// finally block, so it never stays open between calls.
        /// </summary>
        public NpgsqlConnection con = new NpgsqlConnection();
        string connectionString;
        public NpgsqlTransaction transaction;
        public wsConectaWelnozo.conecta_prosolnet conecta = new wsConectaWelnozo.conecta_prosolnet();
        /// <summary>
        /// True only when the constructor's non-Linux branch finds a connection string that matches
        /// neither listed database host; when it is true, every query runs directly through Npgsql.
        /// </summary>
        public Boolean banco_local=false;
        public string URLPrincipal = "http://servidor1.example";
        public int PortaPrincipal = 5001;
        public string URLSecundario = "http://servidor2.example";
        public int PortaSecundaria = 5001;
        /// <summary>
        /// Base URL for the HTTP endpoints. The constructor sets it to the primary or secondary
        /// host with its port, and the Conexao methods switch it to the secondary one whenever
        /// ConexaoUtilizar is 2.
        /// </summary>
        public string URLUtilizar = "";
        /// <summary>
        /// Field initializers run before the constructor, so with this value left true the
        /// constructor always takes the HTTP probing branch and banco_local stays false.
        /// </summary>
        public bool utilizar_linux = true;

        public comandos_sql()
        {
            if (utilizar_linux)
            {
                // Default without a port. It is left unchanged if both probes below fail.
                URLUtilizar = URLPrincipal;
                
                String strHostName = "";
                int porta = 0;
                try
                {
                    // A value of 2 from an earlier selection skips the primary probe: the thrown
                    // SocketException jumps straight to the secondary attempt.
                    if (Form1.form1.ConexaoUtilizar == 2) //força utilizar o servidor 2
                    {
                        throw new SocketException();
                    }

                    // The host name is the URL without its scheme prefix, because DNS lookup and
                    // the TCP connect need a bare host. A name that cannot be resolved raises
                    // SocketException, which also leads to the secondary attempt.
                    strHostName = URLUtilizar.Replace("http://", "");
                    porta = PortaPrincipal;
                    // Find host by name
                    IPAddress ip = Dns.GetHostAddresses(strHostName)[0];

                    bool online = false;
                    // Reachability is judged only by whether a TCP connection to the port opens.
                    // Any connect failure is turned into online = false and is not passed on.
                    using (TcpClient tcp = new TcpClient())
                    {
                        try
                        {
                            tcp.SendTimeout = 10000;
                            tcp.Connect(ip, porta);
                            online = true;
                        }
                        catch (Exception ex) { online = false; } // Port is unreachable
                    }
                    if (online)
                    {
                        // Example: with PortaPrincipal 5001 the stored URL becomes URLPrincipal +
                        // ":5001". The flag value 1 tells the Conexao methods to keep this URL.
                        URLUtilizar = URLPrincipal + ":" + PortaPrincipal.ToString();
                        Form1.form1.ConexaoUtilizar = 1;
                    }
                    else
                    {
                        throw new SocketException();
                    }
                }
                catch (SocketException ex)
                {
                    // Same probe against the secondary host. If it also fails, the message box
                    // shows both exception messages and URLUtilizar keeps the port-less primary
                    // URL.
                    try
                    {
                        strHostName = URLSecundario.Replace("http://", "");
                        porta = PortaSecundaria;
                        // Find host by name
                        IPAddress ip = Dns.GetHostAddresses(strHostName)[0];

                        bool online = false;
                        using (TcpClient tcp = new TcpClient())
                        {
                            try
                            {
                                tcp.SendTimeout = 10000;
                                tcp.Connect(ip, porta);
                                online = true;
                            }
                            catch (Exception exception) { online = false; } // Port is unreachable
                        }
                        if (online)
                        {
                            URLUtilizar = URLSecundario + ":" + PortaSecundaria.ToString();
                            // Later Conexao calls read this value and rebuild URLUtilizar from the
                            // secondary host and port.
                            Form1.form1.ConexaoUtilizar = 2;
                        }
                        else
                        {
                            throw new SocketException();
                        }
                    }
                    catch (SocketException exx)
                    { MessageBox.Show("Servidor fora do ar!\nServidor1:" + ex.Message + "\nServidor2:" + exx.Message, "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
            }
            else
            {

                // The proxy gets empty network credentials and is assigned to the conecta client
                // before any call is made through it.
                WebProxy proxy = new WebProxy();
                proxy.Credentials = new NetworkCredential();

                conecta.Proxy = proxy;

                //Testar se consegue acesar o Servidor Público

                String strHostName = "servidor3.example";
                int porta = 2020;

                // Find host by name
                IPAddress ip = Dns.GetHostAddresses(strHostName)[0];
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    // The connect is asynchronous so that the wait below can give up after one
                    // second and not block for the socket's default connect timeout.
                    IAsyncResult result = socket.BeginConnect(ip, porta, null, null);


                    // WaitOne(1000, true) returns false if the connect has not completed within
                    // 1000 ms. That case is turned into a SocketException, which leads to the
                    // second host.
                    bool online = result.AsyncWaitHandle.WaitOne(1000, true);
                    if (online)
                    {
                        // EndConnect finishes the attempt and throws SocketException if the
                        // connection was refused, which also leads to the second host.
                        socket.EndConnect(result);
                        conecta.Url = "http://servidor3.example:2020/conecta_prosolnet.asmx";
                    }
                    else
                    {
                        throw new SocketException();
                    }
                }
                catch(SocketException ex)
                {
                    try
                    {
                        strHostName = "servidor4.example";
                        porta = 2020;
                        // Find host by name
                        ip = Dns.GetHostAddresses(strHostName)[0];
                        // The first socket is closed and a new one created before the second
                        // attempt, so each host is tried on its own socket.
                        socket.Close();
                        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                        IAsyncResult result1 = socket.BeginConnect(ip, porta, null, null);


                        bool online1 = result1.AsyncWaitHandle.WaitOne(1000, true);
                        // If the second host does not answer within one second, nothing is thrown
                        // and conecta.Url is left as it was, with no message shown.
                        if (online1)
                        {
                            socket.EndConnect(result1);
                            conecta.Url = "http://servidor4.example:2020/conecta_prosolnet.asmx";
                        }
                    }
                    catch (SocketException ex1)
                    { MessageBox.Show("Servidor fora do ar!\nServidor1:" + ex.Message + "\nServidor2:" + ex1.Message, "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
                finally
                { socket.Close(); }
                // Every conecta request from here on carries this authentication header object
                // with its password set.
                wsConectaWelnozo.SegurancaAutenticadaWelnozoNet aut = new wsConectaWelnozo.SegurancaAutenticadaWelnozoNet();
                aut.Senha = "SENHA_WEBSERVICE";
                conecta.SegurancaAutenticadaWelnozoNetValue = aut;
                // This value only lasts until a query method runs: each conecta call path sets
                // Timeout to 9000000 first.
                conecta.Timeout = 20000;
                System.Configuration.Configuration configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                var connectionStringsSection = (System.Configuration.ConnectionStringsSection)configFile.GetSection("connectionStrings");
                // Index 1 takes the second entry of the connectionStrings collection in the
                // executable's configuration, not a named one.
                connectionString = connectionStringsSection.ConnectionStrings[1].ConnectionString;

                // A connection string naming either listed host means the database is remote, so
                // queries go through conecta; any other string is treated as a local database.
                if (connectionString.Contains("servidor5.example") || connectionString.Contains("db.example"))
                {
                    banco_local = false;
                }
                else
                {
                    banco_local = true;
                }
                if (banco_local)
                {
                    // Rebuilds the string part by part: each key found is renamed to the form
                    // Npgsql expects, and parts with no matching key are dropped. The match is
                    // case-sensitive.
                    string[] connectionapp = connectionString.Split(';');
                    this.connectionString = "";
                    foreach (string parametro in connectionapp)
                    {
                        if (!String.IsNullOrEmpty(parametro))
                        {
                            // Substring skips the key and its equals sign by a fixed length. For
                            // example "server=dbhost" becomes ";SERVER=dbhost" after cutting 7
                            // characters. Each part is appended with a leading semicolon, so the
                            // result starts with ";".
                            if (parametro.Contains("database="))
                                this.connectionString += ";DATABASE=" + parametro.Substring(9);
                            if (parametro.Contains("server="))
                                this.connectionString = this.connectionString + ";SERVER=" + parametro.Substring(7);
                            if (parametro.Contains("port="))
                                this.connectionString = this.connectionString + ";PORT=" + parametro.Substring(5);
                            if (parametro.Contains("uid="))
                                this.connectionString = this.connectionString + ";UID=" + parametro.Substring(4);
                            if (parametro.Contains("pwd="))
                                this.connectionString = this.connectionString + ";PASSWORD=" + parametro.Substring(4);
                            if (parametro.Contains("TrustServerCertificate="))
                                this.connectionString += ";TrustServerCertificate=true";
                        }
                    }
                    this.connectionString = this.connectionString.Replace(";Encoding=UNICODE", "");
                    // Pooling=FALSE makes every Open create a fresh physical connection, which
                    // matches the per-call open and close in the local query paths.
                    this.connectionString = this.connectionString + ";ClientEncoding=UNICODE;Pooling=FALSE";

                }
            }
        }
        /// <summary>
        /// Runs one query and returns every result table as a DataSet. On the local path the tables
        /// come straight from Npgsql. On the HTTP path the result comes from Conexao, which returns
        /// null on a non-OK reply. On the conecta path a failed decode becomes a DataSet with one
        /// empty table named "nulo".
        /// </summary>
        public DataSet RetornaDataSet(String str_)
        {
            if (banco_local)
            {
               
                    // A new connection per call, using the rewritten connectionString. The finally
                    // block closes and disposes it whether Fill succeeds or throws.
                    con = new NpgsqlConnection(connectionString);
                    NpgsqlCommand cmd = new NpgsqlCommand();
                    try
                    {
                       
                        con.Open();
                        cmd.Connection = con;
                        cmd.CommandText = str_;
                        cmd.CommandType = CommandType.Text;
                        // Npgsql counts CommandTimeout in seconds.
                        cmd.CommandTimeout = 40000;
                        NpgsqlDataAdapter _da = new NpgsqlDataAdapter();
                        DataSet ds = new DataSet();
                        _da.SelectCommand = cmd;
                        _da.Fill(ds);
                        return ds;
                    }
                    catch (TimeoutException ex)
                    {

                        // An exception thrown inside a catch block is not caught by the later
                        // catch clauses of the same try, so this message reaches the caller
                        // unchanged.
                        throw new Exception("Ocorreu um erro de conexão!\n\nComo resolver?\n\n-Tente Novamente!\n-Verifique se o cabo de rede está conectado.\n-Verifique com seu técnico responsável se a rede de sua empresa está normal.\n-Verifique se a Internet está funcionando normalmente com seu provedor.");
                    }
                    catch (NpgsqlException ex)
                    {
                        // Connection failures are told apart from SQL errors only by this text in
                        // the exception message. A match gets the same user guidance as a timeout,
                        // and anything else gets the "ERRO BANCO DE DADOS" prefix.
                        if (ex.Message.ToString().Contains("Failed to establish a connection to"))
                        {
                            throw new Exception("Ocorreu um erro de conexão!\n\nComo resolver?\n\n-Tente Novamente!\n-Verifique se o cabo de rede está conectado.\n-Verifique com seu técnico responsável se a rede de sua empresa está normal.\n-Verifique se a Internet está funcionando normalmente com seu provedor.");

                        }
                        else
                        {
                            throw new Exception("ERRO BANCO DE DADOS: " + ex.Message.ToString());
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any other failure is rethrown with a prefix and only its message text;
                        // the original exception is not attached.
                        throw new Exception("ERRO RUNTIME: " + ex.Message.ToString());
                    }
                    finally
                    {
                        con.Close();
                        con.Dispose();
                        cmd.Dispose();
                    }
            }
            else
            {
                if (utilizar_linux)
                {
                    return Conexao(str_);
                }
                else
                {

                    // Raised before every conecta call, replacing the 20000 set in the
                    // constructor.
                    conecta.Timeout = 9000000;
                    DataSet ret = new DataSet("ds");

                    // The conecta result is compressed DataSet XML. BytesToDataSet returns null
                    // when it cannot be decoded, and the else branch covers that case.
                    DataSet lido = BytesToDataSet(conecta.banco_select(str_));
                    // Merge copies the decoded tables into a DataSet named "ds", so callers always
                    // get that DataSet name on success.
                    if (lido != null) ret.Merge(lido);
                    else
                    {
                        // Callers can detect a failed decode by a single table named "nulo" with
                        // no rows.
                        ret = new DataSet();
                        DataTable dt = ret.Tables.Add();
                        dt.TableName = "nulo";
                    }
                    // Marks all merged rows as Unchanged, so a later GetChanges or adapter update
                    // sees no pending edits.
                    ret.AcceptChanges();
                    return ret;
                }
            }
        }
        /// <summary>
        /// Batch form of RetornaDataSet: the statements are joined with ";" and sent as one
        /// command, so each SELECT fills its own table in order (Table, Table1, and so on).
        /// </summary>
        public DataSet RetornaDataSet(List<string> str_)
        {
            if (banco_local)
            {
                
                    con = new NpgsqlConnection(connectionString);
                    NpgsqlCommand cmd = new NpgsqlCommand();
                    try
                    {
                        DataSet ds = new DataSet();                       
                        con.Open();
                        cmd.Connection = con;
                        // The join adds no trailing separator. For example ["SELECT 1", "SELECT
                        // 2"] becomes "SELECT 1;SELECT 2", so the items themselves should not end
                        // with ";".
                        cmd.CommandText = string.Join(";",str_);
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandTimeout = 40000;
                        NpgsqlDataAdapter _da = new NpgsqlDataAdapter();
                        _da.SelectCommand = cmd;
                    // Upsert makes Fill update rows that match an existing primary key and add the
                    // rest, without overwriting original values.
                    _da.FillLoadOption=LoadOption.Upsert;
                    _da.Fill(ds);
                        return ds;
                    }
                    catch (TimeoutException ex)
                    {

                        throw new Exception("Ocorreu um erro de conexão!\n\nComo resolver?\n\n-Tente Novamente!\n-Verifique se o cabo de rede está conectado.\n-Verifique com seu técnico responsável se a rede de sua empresa está normal.\n-Verifique se a Internet está funcionando normalmente com seu provedor.");
                    }
                    catch (PostgresException ex)
                    {
                        // Only server-reported errors (PostgresException) get this check or the
                        // database prefix. Other Npgsql failures, including failed connects, fall
                        // through to the "ERRO RUNTIME" catch.
                        if (ex.MessageText.ToString().Contains("Failed to establish a connection to"))
                    {
                        throw new Exception("Ocorreu um erro de conexão!\n\nComo resolver?\n\n-Tente Novamente!\n-Verifique se o cabo de rede está conectado.\n-Verifique com seu técnico responsável se a rede de sua empresa está normal.\n-Verifique se a Internet está funcionando normalmente com seu provedor.");

                    }
                    else
                    {
                        throw new Exception("ERRO BANCO DE DADOS: " + ex.Message.ToString());
                    }

                }
                    catch (Exception ex)
                    {
                        throw new Exception("ERRO RUNTIME: " + ex.Message.ToString());
                    }
                    finally
                    {
                        con.Close();
                        con.Dispose();
                        cmd.Dispose();
                    }
            }
            else
            {
                if (utilizar_linux)
                {
                    return Conexao(str_);
                }
                else
                {
                    conecta.Timeout = 9000000;
                    DataSet ret = new DataSet("ds");

                    DataSet lido = BytesToDataSet(conecta.banco_select_multiplo(str_.ToArray()));
                    if (lido != null) ret.Merge(lido);
                    else
                    {
                        ret = new DataSet();
                        DataTable dt = ret.Tables.Add();
                        dt.TableName = "nulo";
                    }
                    ret.AcceptChanges();
                    return ret;
                }
            }
        }
        /// <summary>
        /// Returns the first column of the first row as a long. Convert.ToInt64 turns a null result
        /// (no rows) into 0 and throws on DBNull or a non-numeric value, so on the local path that
        /// throw comes back as "ERRO RUNTIME". Example: "SELECT count(*) FROM t" with 5 rows gives
        /// 5.
        /// </summary>
        public long RetornaScalar(String str_)
        {
            if (banco_local)
            {
                con = new NpgsqlConnection(connectionString);

                try
                {
                    // The connection was created one line above, so it is always closed here and
                    // Open always runs.
                    if (!(con.State == ConnectionState.Open))
                    {
                        con.Open();
                    }
                    IDbCommand cmd = this.con.CreateCommand();
                    cmd.CommandText = str_;
                    cmd.CommandType = CommandType.Text;
                    return Convert.ToInt64(cmd.ExecuteScalar());
                }
                catch (NpgsqlException ex)
                {
                    throw new Exception("ERRO BANCO DE DADOS: " + ex.Message.ToString());
                }
                catch (Exception ex)
                {
                    throw new Exception("ERRO RUNTIME: " + ex.Message.ToString());
                }
                finally
                {
                    con.Close();
                    con.Dispose();
                }
            }
            else
            {
                if (utilizar_linux)
                {
                    return ConexaoScalar(str_);
                }
                else
                {
                    conecta.Timeout = 9000000;
                    return conecta.banco_scalar(str_);
                }
            }
        }

        /// <summary>
        /// Runs a statement that returns no rows and gives back the affected-row count that
        /// ExecuteNonQuery reports. For example, an UPDATE that changes 3 rows returns 3. On the
        /// remote paths the count comes from the server's reply.
        /// </summary>
        public long RetornaUpdate(String str_)
        {
            if (banco_local)
            {
                
                    con = new NpgsqlConnection(connectionString);
                    try
                    {
                        if (!(con.State == ConnectionState.Open))
                        {
                            con.Open();
                        }
                    IDbCommand cmd = this.con.CreateCommand();

                    cmd.CommandText = str_;
                        cmd.CommandType = CommandType.Text;
                        return cmd.ExecuteNonQuery();
                    }
                    catch (NpgsqlException ex)
                    {
                        throw new Exception("ERRO BANCO DE DADOS: " + ex.Message.ToString());
                    }

                    catch (Exception ex)
                    {
                        throw new Exception("ERRO RUNTIME: " + ex.Message.ToString());
                    }
                    finally
                    {
                        con.Close();
                        con.Dispose();
                    }               
            }
            else
            {
                if (utilizar_linux)
                {
                    return ConexaoUpdate(str_);
                }
                else
                {
                    conecta.Timeout = 9000000;
                    return conecta.banco_update(str_);
                }
            }
        }
        /// <summary>
        /// Sends all statements as one command joined with ";" and returns the single count
        /// reported for the whole batch.
        /// </summary>
        public long RetornaUpdate(List<string> str_Consultas)
        {
            if (banco_local)
            {
                
                    con = new NpgsqlConnection(connectionString);
                    try
                    {
                        if (!(con.State == ConnectionState.Open))
                        {
                            con.Open();
                        }
                    IDbCommand cmd = this.con.CreateCommand();

                        cmd.CommandText = string.Join(";",str_Consultas);
                        cmd.CommandType = CommandType.Text;
                        return cmd.ExecuteNonQuery();
                    }
                    catch (NpgsqlException ex)
                    {
                        throw new Exception("ERRO BANCO DE DADOS: " + ex.Message.ToString());
                    }

                    catch (Exception ex)
                    {
                        throw new Exception("ERRO RUNTIME: " + ex.Message.ToString());
                    }
                    finally
                    {
                        con.Close();
                        con.Dispose();
                    }               
            }
            else
            {
                if (utilizar_linux)
                {
                    return ConexaoUpdate(str_Consultas);
                }
                else
                {
                    conecta.Timeout = 9000000;
                    return conecta.banco_update1(str_Consultas.ToArray());
                }
            }
        }
        /// <summary>
        /// HTTP path for one query: the SQL is URL-encoded as UTF-8, the result is Base64-encoded,
        /// and both are posted as the body. The reply body holds Base64 of gzip-compressed DataSet
        /// XML. A non-OK status returns null and is not thrown.
        /// </summary>
        public DataSet Conexao(string str_)
        {
            // The shared Form1.form1.ConexaoUtilizar flag is checked on every call, so switching
            // it to 2 anywhere in the app moves all later requests to the secondary host. A value
            // of 1 keeps the URL the constructor chose.
            if (Form1.form1.ConexaoUtilizar == 2)
            {
                URLUtilizar = URLSecundario + ":" + PortaSecundaria.ToString(); 
            }

            using (HttpClient httpClient1 = new HttpClient())
            {
                httpClient1.DefaultRequestHeaders.Add("ApiKey", "API_KEY");
                // Two-step encoding: for example "SELECT 1" is URL-encoded to "SELECT+1", and
                // those UTF-8 bytes are then Base64-encoded, so the receiving service has to undo
                // both steps in reverse.
                string command = System.Web.HttpUtility.UrlEncode(str_, Encoding.UTF8);
                byte[] aBytes = Encoding.UTF8.GetBytes(command);
                string svcEncoded = Convert.ToBase64String(aBytes);

                var httpContent = new StringContent(svcEncoded, Encoding.UTF8, "plain/text");

                // Reading .Result blocks the calling thread until the response arrives, so this
                // method runs synchronously even though PostAsync is asynchronous.
                Task<HttpResponseMessage> httpRequest1 = httpClient1.PostAsync(new Uri(URLUtilizar + "/conexao/RetornaDataset"), httpContent);

                if (httpRequest1.Result.StatusCode == HttpStatusCode.OK)
                {
                   
                    string resposta = httpRequest1.Result.Content.ReadAsStringAsync().Result;

                    // Quote characters become spaces and Trim removes them at the ends, so a reply
                    // sent as a JSON string such as "\"H4sI...\"" decodes as plain Base64.
                    resposta = resposta.Replace('"', ' ').Trim();
                    byte[] data = Convert.FromBase64String(resposta);
                    DataSet ret = BytesToDataSet(data);

                    ret.AcceptChanges();
                    return ret;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same request as the single-query overload, with the statements joined by ";" before
        /// encoding. The service returns one DataSet holding the result of the whole batch.
        /// </summary>
        public DataSet Conexao(List<string> str_)
        {
            if (Form1.form1.ConexaoUtilizar == 2)
            {
                URLUtilizar = URLSecundario + ":" + PortaSecundaria.ToString();
            }


            using (HttpClient httpClient1 = new HttpClient())
            {

                string command = System.Web.HttpUtility.UrlEncode(string.Join(";", str_), Encoding.UTF8) ;
                byte[] aBytes = Encoding.UTF8.GetBytes(command);
                string svcEncoded = Convert.ToBase64String(aBytes);
                httpClient1.DefaultRequestHeaders.Add("ApiKey", "API_KEY");

                var httpContent = new StringContent(svcEncoded, Encoding.UTF8, "plain/text");

                Task<HttpResponseMessage> httpRequest1 = httpClient1.PostAsync(new Uri(URLUtilizar + "/conexao/RetornaDataset"), httpContent);

                if (httpRequest1.Result.StatusCode == HttpStatusCode.OK)
                {
                    
                    string resposta = httpRequest1.Result.Content.ReadAsStringAsync().Result;

                    resposta = resposta.Replace('"', ' ').Trim();
                    byte[] data = Convert.FromBase64String(resposta);
                    DataSet ret = BytesToDataSet(data);

                    ret.AcceptChanges();
                    return ret;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Posts the encoded statement to the RetornaUpdate endpoint and reads the affected-row
        /// count from the reply body. A non-OK status is thrown with the body text as its message.
        /// </summary>
        public long ConexaoUpdate(string str_)
        {
            if (Form1.form1.ConexaoUtilizar == 2)
            {
                URLUtilizar = URLSecundario + ":" + PortaSecundaria.ToString();
            }
            using (HttpClient httpClient1 = new HttpClient())
            {
                string command = System.Web.HttpUtility.UrlEncode(str_, Encoding.UTF8);
                byte[] aBytes = Encoding.UTF8.GetBytes(command);
                string svcEncoded = Convert.ToBase64String(aBytes);

                httpClient1.DefaultRequestHeaders.Add("ApiKey", "API_KEY");

                var httpContent = new StringContent(svcEncoded, Encoding.UTF8, "plain/text");

                Task<HttpResponseMessage> httpRequest1 = httpClient1.PostAsync(new Uri(URLUtilizar + "/conexao/RetornaUpdate"), httpContent);

                if (httpRequest1.Result.StatusCode == HttpStatusCode.OK)
                {
                    var resposta = httpRequest1.Result.Content.ReadAsStringAsync().Result;

                    // Convert.ToInt64 parses the body as a number, so a body such as "3" gives 3
                    // and a non-numeric body throws FormatException to the caller.
                    return Convert.ToInt64(resposta);
                  
                }
                else
                {
                    throw new Exception("ERRO BANCO DE DADOS: " + httpRequest1.Result.Content.ReadAsStringAsync().Result);
                }
            }
        }

        /// <summary>
        /// Batch form: the statements are joined with ";" before the same encoding, and the reply
        /// is one count for the whole batch.
        /// </summary>
        public long ConexaoUpdate(List<string> str_)
        {
            if (Form1.form1.ConexaoUtilizar == 2)
            {
                URLUtilizar = URLSecundario + ":" + PortaSecundaria.ToString();
            }
            using (HttpClient httpClient1 = new HttpClient())
            {
                string command = System.Web.HttpUtility.UrlEncode(string.Join(";", str_), Encoding.UTF8);
                byte[] aBytes = Encoding.UTF8.GetBytes(command);
                string svcEncoded = Convert.ToBase64String(aBytes);

                httpClient1.DefaultRequestHeaders.Add("ApiKey", "API_KEY");

                var httpContent = new StringContent(svcEncoded, Encoding.UTF8, "plain/text");

                Task<HttpResponseMessage> httpRequest1 = httpClient1.PostAsync(new Uri(URLUtilizar + "/conexao/RetornaUpdate"), httpContent);

                if (httpRequest1.Result.StatusCode == HttpStatusCode.OK)
                {
                    var resposta = httpRequest1.Result.Content.ReadAsStringAsync().Result;

                    return Convert.ToInt64(resposta);

                }
                else
                {
                    throw new Exception("ERRO BANCO DE DADOS: " + httpRequest1.Result.Content.ReadAsStringAsync().Result);
                }
            }
        }
        /// <summary>
        /// Same request and parsing as ConexaoUpdate, but against the RetornaScalar endpoint. The
        /// reply body has to be a plain number.
        /// </summary>
        public long ConexaoScalar(string str_)
        {
            if (Form1.form1.ConexaoUtilizar == 2)
            {
                URLUtilizar = URLSecundario + ":" + PortaSecundaria.ToString();
            }
            using (HttpClient httpClient1 = new HttpClient())
            {
                string command = System.Web.HttpUtility.UrlEncode(str_, Encoding.UTF8);
                byte[] aBytes = Encoding.UTF8.GetBytes(command);
                string svcEncoded = Convert.ToBase64String(aBytes);

                httpClient1.DefaultRequestHeaders.Add("ApiKey", "API_KEY");

                var httpContent = new StringContent(svcEncoded, Encoding.UTF8, "plain/text");

                Task<HttpResponseMessage> httpRequest1 = httpClient1.PostAsync(new Uri(URLUtilizar + "/conexao/RetornaScalar"), httpContent);

                if (httpRequest1.Result.StatusCode == HttpStatusCode.OK)
                {
                    var resposta = httpRequest1.Result.Content.ReadAsStringAsync().Result;

                    return Convert.ToInt64(resposta);
                   
                }
                else
                {
                    throw new Exception("ERRO BANCO DE DADOS: " + httpRequest1.Result.Content.ReadAsStringAsync().Result);
                }
            }
        }
      
        /// <summary>
        /// Reverses the remote encoding: the bytes are gzip-decompressed and read as DataSet XML
        /// with an inline schema, so table names and column types come from the data itself. Any
        /// failure, including null input, returns null and does not throw.
        /// </summary>
        public static DataSet BytesToDataSet(byte[] data)
        {
            MemoryStream stream;
            try
            {
                stream = new MemoryStream(data);
                GZipStream gzip
                    = new GZipStream(stream, CompressionMode.Decompress);


                DataSet dataSetCopy = new DataSet();

                // ReadSchema first applies the schema written inline in the XML and then loads the
                // rows, so the payload has to include that schema for typed columns to come
                // through.
                dataSetCopy.ReadXml(gzip, XmlReadMode.ReadSchema);

                gzip.Close();
                stream.Close();
                return dataSetCopy;

            }
            catch (Exception ex)
            {
                // Callers check for null here: RetornaDataSet then substitutes the "nulo" table on
                // its conecta path.
                return null;
            }

        }
    }
}
