// Stand-in for the maker's AbFlexTransEditor.exe, the translation editor started by the settings window's
// "Missing language?" link. It opens a language file, shows its texts in an editable grid and saves them
// as <culture>.lang in the folder of the opened file, where AbSettings.G.GetLanguages() finds it.
// Arguments: "default" (lang\default.lang beside this program), or
// filepath="<file>" appName="<name>" showinstructions=true. Written from how the program starts it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AbFlexTrans;

namespace AbFlexTransEditor
{
    public class EditorForm : Form
    {
        private readonly string _file;
        private readonly TextBox _culture = new TextBox { Width = 80 };
        private readonly TextBox _displayName = new TextBox { Width = 200 };
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public EditorForm(IDictionary<string, string> arguments)
        {
            _file = arguments.ContainsKey("default")
                ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lang", "default.lang")
                : arguments["filepath"];
            LanguageInfo language = AbFlexTrans.AbFlexTrans.LoadFromFile(_file);
            Text = "AbFlexTransEditor - " + (arguments.TryGetValue("appname", out string appName) ? appName + " - " : "") + _file;
            Width = 800;
            Height = 600;

            _grid.Columns.Add("Key", "Key");
            _grid.Columns.Add("Text", "Text");
            _grid.Columns[0].ReadOnly = true;
            foreach (var entry in language.Entries)
                _grid.Rows.Add(entry.Key, entry.Value);

            var save = new Button { Text = "Save", AutoSize = true };
            save.Click += OnSave;
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            bar.Controls.AddRange(new Control[]
            {
                new Label { Text = "Culture name (e.g. fr):", AutoSize = true }, _culture,
                new Label { Text = "Display name (e.g. Français):", AutoSize = true }, _displayName, save
            });
            Controls.Add(_grid);
            Controls.Add(bar);
            if (arguments.TryGetValue("showinstructions", out string show) && show == "true")
                Controls.Add(new Label
                {
                    Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(5),
                    Text = "Translate the texts, enter the new language's names and click Save; the program offers it at its next start."
                });
        }

        private void OnSave(object sender, EventArgs e)
        {
            string culture = _culture.Text.Trim();
            if (culture.Length == 0)
            {
                MessageBox.Show("Enter the culture name of the new language.");
                return;
            }
            var language = new LanguageInfo { LanguageCultureName = culture, DisplayName = _displayName.Text.Trim() };
            foreach (DataGridViewRow row in _grid.Rows)
                language.Entries[(string)row.Cells[0].Value] = (string)row.Cells[1].Value ?? "";
            string target = Path.Combine(Path.GetDirectoryName(_file), culture + ".lang");
            AbFlexTrans.AbFlexTrans.WriteToFile(language, target);
            MessageBox.Show("Saved " + target);
        }

        [STAThread]
        public static void Main(string[] args)
        {
            var arguments = args.Select(a => a.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0].ToLowerInvariant(), p => p.Length > 1 ? p[1].Trim('"') : "");
            Application.EnableVisualStyles();
            Application.Run(new EditorForm(arguments));
        }
    }
}
