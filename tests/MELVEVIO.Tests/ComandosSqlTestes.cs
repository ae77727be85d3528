using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace MELVEVIO.Tests
{
    public class ComandosSqlTestes : IClassFixture<ServidorPrincipal>
    {
        public ComandosSqlTestes()
        {
            Form1.form1.ConexaoUtilizar = 0;
            ServidorTeste.Executar("drop table if exists produto; create table produto (id int primary key, nome text, preco numeric(10,2));"
                + "insert into produto values (1, 'café', 12.50), (2, 'pão', 0.75), (3, 'leite', 4.20)");
        }

        [Fact]
        public void Form1_Consultar_PreencheAGrade()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                form.Controls["txtComando"].Text = "select nome, preco from produto where preco < 5 order by id";
                ((Button)form.Controls["btnConsultar"]).PerformClick();
                DataGridView grade = (DataGridView)form.Controls["dgvResultado"];
                DataTable tabela = (DataTable)grade.DataSource;
                Assert.Equal(2, tabela.Rows.Count);
                Assert.Equal("pão", grade.Rows[0].Cells["nome"].Value);
                Assert.Equal(4.20m, grade.Rows[1].Cells["preco"].Value);
            }
        }

        [Fact]
        public void RetornaDataSet_UmComando_EUmaLista()
        {
            DataSet ds = new comandos_sql().RetornaDataSet("select id, nome from produto where id >= 2 order by id");
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            Assert.Equal(3, ds.Tables[0].Rows[1]["id"]);
            Assert.Equal("leite", ds.Tables[0].Rows[1]["nome"]);

            ds = new comandos_sql().RetornaDataSet(new List<string> { "select nome from produto where id = 1", "select count(*) as total from produto" });
            Assert.Equal(2, ds.Tables.Count);
            Assert.Equal("café", ds.Tables[0].Rows[0]["nome"]);
            Assert.Equal(3L, ds.Tables[1].Rows[0]["total"]);
        }

        [Fact]
        public void RetornaScalar_DevolveOValor()
        {
            Assert.Equal(2L, new comandos_sql().RetornaScalar("select count(*) from produto where preco > 1"));
        }

        [Fact]
        public void RetornaUpdate_UmComando_EUmaLista()
        {
            comandos_sql sql = new comandos_sql();
            Assert.Equal(2L, sql.RetornaUpdate("update produto set preco = preco * 2 where preco < 5"));
            Assert.Equal(3L, sql.RetornaUpdate(new List<string> { "delete from produto where id = 1", "update produto set nome = upper(nome)" }));
            DataSet ds = sql.RetornaDataSet("select nome, preco from produto order by id");
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            Assert.Equal("PÃO", ds.Tables[0].Rows[0]["nome"]);
            Assert.Equal(8.40m, ds.Tables[0].Rows[1]["preco"]);
        }

        [Fact]
        public void BytesToDataSet_BytesInvalidos_DevolveNull()
        {
            Assert.Null(comandos_sql.BytesToDataSet(new byte[] { 1, 2, 3, 4 }));
        }

        [Fact]
        public void WebService_MesmasChamadasPeloProxySoap()
        {
            comandos_sql sql = new comandos_sql();
            sql.utilizar_linux = false;
            Assert.Equal(1L, sql.RetornaUpdate("update produto set preco = 1 where id = 3"));
            Assert.Equal(2L, sql.RetornaUpdate(new List<string> { "delete from produto where id = 2", "insert into produto values (4, 'mel', 9)" }));
            Assert.Equal(10L, sql.RetornaScalar("select sum(preco)::int from produto where id > 2"));
            DataSet ds = sql.RetornaDataSet("select nome from produto order by id");
            Assert.Equal(new object[] { "café", "leite", "mel" }, new object[] { ds.Tables[0].Rows[0]["nome"], ds.Tables[0].Rows[1]["nome"], ds.Tables[0].Rows[2]["nome"] });
            ds = sql.RetornaDataSet(new List<string> { "select 1 as a", "select preco from produto where id = 3" });
            Assert.Equal(1.00m, ds.Tables[1].Rows[0]["preco"]);
        }

        [Fact]
        public void ErroDeSql_DevolveNullOuLancaOErro()
        {
            comandos_sql sql = new comandos_sql();
            Assert.Null(sql.RetornaDataSet("select * from tabela_que_nao_existe"));
            Assert.Contains("coluna_que_nao_existe", Assert.Throws<System.Exception>(() => sql.RetornaUpdate("update produto set coluna_que_nao_existe = 1")).Message);
            Assert.Throws<System.Exception>(() => sql.RetornaUpdate(new List<string> { "delete from produto where id = 1", "update produto set coluna_que_nao_existe = 1" }));
            Assert.Throws<System.Exception>(() => sql.RetornaScalar("select count(coluna_que_nao_existe) from produto"));
        }
    }

    public class EscolhaDoServidorTestes
    {
        [Fact]
        public void Servidor1_QuandoNoAr()
        {
            using (new ServidorTeste("http://servidor1.example:5001/"))
            {
                comandos_sql sql = new comandos_sql();
                Assert.Equal(1, Form1.form1.ConexaoUtilizar);
                Assert.Equal("http://servidor1.example:5001", sql.URLUtilizar);
            }
        }

        [Fact]
        public void Servidor2_QuandoSoEleNoAr()
        {
            using (new ServidorTeste("http://servidor2.example:5001/"))
            {
                comandos_sql sql = new comandos_sql();
                Assert.Equal(2, Form1.form1.ConexaoUtilizar);
                Assert.Equal(7L, sql.RetornaScalar("select 7"));
            }
        }

        [Fact]
        public void Servidor2_QuandoJaEscolhido()
        {
            using (new ServidorTeste("http://servidor1.example:5001/", "http://servidor2.example:5001/"))
            {
                Form1.form1.ConexaoUtilizar = 2;
                comandos_sql sql = new comandos_sql();
                Assert.Equal(2, Form1.form1.ConexaoUtilizar);
                Assert.Equal("http://servidor2.example:5001", sql.URLUtilizar);
            }
        }
    }
}
