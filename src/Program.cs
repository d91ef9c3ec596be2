/*
 * Entry point: enables visual styles, picks GDI text rendering, then runs Form1's message loop on
 * an STA thread; FilterFinViz has only an empty constructor.
 */
using System;
using System.Windows.Forms;
using HtmlAgilityPack;



namespace FlyOnTheWall
{
    static class Program
    {

        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
            
                                 
        }

    }
    class FilterFinViz
    {
        public FilterFinViz()
        {
          
        }
    }
}
