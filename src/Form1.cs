using System;
using System.Data;
using System.Windows.Forms;

namespace MELVEVIO
{
    public partial class Form1 : Form
    {
        public static Form1 form1;
        public int ConexaoUtilizar = 0;

        public Form1()
        {
            InitializeComponent();
            form1 = this;
        }

        private void btnConsultar_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet ds = new comandos_sql().RetornaDataSet(txtComando.Text);
                dgvResultado.DataSource = ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : null;
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnExecutar_Click(object sender, EventArgs e)
        {
            try
            {
                lblResultado.Text = "Linhas afetadas: " + new comandos_sql().RetornaUpdate(txtComando.Text);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnValor_Click(object sender, EventArgs e)
        {
            try
            {
                lblResultado.Text = "Valor: " + new comandos_sql().RetornaScalar(txtComando.Text);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, "Atenção!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
