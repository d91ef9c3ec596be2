using System;
using System.Windows.Forms;

namespace FlyOnTheWall
{
    public partial class Form1 : Form
    {
        private FlyOnTheWall flyOnTheWall = new FlyOnTheWall();

        public Form1()
        {
            InitializeComponent();
            foreach (string typeNews in comboBox1.Items)
                flyOnTheWall.typesNews[typeNews] = typeNews == "All News" ? flyOnTheWall._urlAllNews : flyOnTheWall._url + typeNews;
            comboBox1.SelectedIndex = 0;
            // The feed raises its events on a thread-pool thread and carries each new value in
            // PropertyName, so the handlers pass it to the UI thread.
            flyOnTheWall.TickersPropertyChanged += (sender, e) => BeginInvoke((Action)(() => textBox1.Text = e.PropertyName));
            flyOnTheWall.CountsPropertyChanged += (sender, e) => BeginInvoke((Action)(() =>
            {
                label1.Text = e.PropertyName;
                // Progress reports the index of the item just added, from 0 to counts - 1.
                progressBar1.Maximum = int.Parse(e.PropertyName) - 1;
            }));
            flyOnTheWall.ProgressPropertyChanged += (sender, e) => BeginInvoke((Action)(() => progressBar1.Value = int.Parse(e.PropertyName)));
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string typeNews = (string)comboBox1.SelectedItem;
            flyOnTheWall._typeNews = typeNews;
            flyOnTheWall.StartAsyncRequest(flyOnTheWall.typesNews[typeNews]);
        }
    }
}
