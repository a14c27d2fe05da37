// Stand-in for the report framework's logs: a log in a RichTextBox (coloured, indented, bold
// lines), a cached log that collects lines from worker threads and writes them on the UI thread, a
// text-file log (the upgrade log under <stand-in root>\Logs), and a broadcaster that forwards to
// several logs and reads the upgrader's log XML (<Log><Line indent bold color>text</Line></Log>).
// A silent log writes nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Stubs;

namespace Sage.STO.Core.Utilities
{
    public class LogLine
    {
        public LogLine(string text, bool bold, Color color, int indent)
        {
            Text = text;
            Bold = bold;
            Color = color;
            Indent = indent;
        }

        public string Text { get; private set; }
        public bool Bold { get; private set; }
        public Color Color { get; private set; }
        public int Indent { get; private set; }
    }

    public abstract class Log
    {
        protected Log(bool silentMode)
        {
            SilentMode = silentMode;
        }

        public bool SilentMode { get; set; }

        public int IndentLevel { get; set; }

        public void WriteLine(string text)
        {
            WriteLine(text, false, Color.Black);
        }

        public void WriteLine(string text, bool bold, Color color)
        {
            Write(new[] { new LogLine(text, bold, color, IndentLevel) }, false);
        }

        /// <summary>
        /// Writes a group of lines; a group of a report that upgraded without error is marked
        /// successful.
        /// </summary>
        public abstract void Write(IList<LogLine> lines, bool successfulReport);

        public virtual void ClearLog()
        {
        }
    }

    public class RichTextBoxLog : Log
    {
        private readonly RichTextBox _box;

        public RichTextBoxLog(RichTextBox box, bool silentMode)
            : base(silentMode)
        {
            _box = box;
        }

        private void OnUiThread(Action action)
        {
            if (_box.InvokeRequired)
            {
                _box.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public override void Write(IList<LogLine> lines, bool successfulReport)
        {
            if (SilentMode)
            {
                return;
            }
            OnUiThread(() =>
            {
                foreach (LogLine line in lines)
                {
                    _box.SelectionStart = _box.TextLength;
                    _box.SelectionLength = 0;
                    _box.SelectionColor = line.Color;
                    _box.SelectionFont = new Font(_box.Font, line.Bold ? FontStyle.Bold : FontStyle.Regular);
                    _box.SelectedText = new string(' ', 4 * line.Indent) + line.Text + "\n";
                }
            });
        }

        public override void ClearLog()
        {
            OnUiThread(_box.Clear);
        }
    }

    /// <summary>
    /// Keeps the lines written from any thread until FlushCache writes them to the box.
    /// </summary>
    public class CachedLog : Log
    {
        private readonly RichTextBoxLog _box;
        private readonly List<Tuple<IList<LogLine>, bool>> _cache = new List<Tuple<IList<LogLine>, bool>>();

        public CachedLog(RichTextBox box, bool silentMode)
            : base(silentMode)
        {
            _box = new RichTextBoxLog(box, false);
        }

        public override void Write(IList<LogLine> lines, bool successfulReport)
        {
            if (SilentMode)
            {
                return;
            }
            lock (_cache)
            {
                _cache.Add(Tuple.Create(lines, successfulReport));
            }
        }

        /// <summary>
        /// Writes the cached lines in order; without displaySuccesses the groups of successful
        /// reports are left out.
        /// </summary>
        public void FlushCache(bool displaySuccesses)
        {
            Tuple<IList<LogLine>, bool>[] cached;
            lock (_cache)
            {
                cached = _cache.ToArray();
                _cache.Clear();
            }
            foreach (Tuple<IList<LogLine>, bool> group in cached.Where(g => displaySuccesses || !g.Item2))
            {
                _box.Write(group.Item1, group.Item2);
            }
        }

        public override void ClearLog()
        {
            lock (_cache)
            {
                _cache.Clear();
            }
            // A silent log leaves the box alone, as Write does.
            if (!SilentMode)
            {
                _box.ClearLog();
            }
        }
    }

    public class TextFileLog : Log
    {
        private StreamWriter _writer;

        public TextFileLog(string filename, bool silentMode)
            : base(silentMode)
        {
            Filename = filename;
            if (!silentMode)
            {
                _writer = new StreamWriter(filename, false);
            }
        }

        public string Filename { get; private set; }

        public override void Write(IList<LogLine> lines, bool successfulReport)
        {
            lock (this)
            {
                if (SilentMode || _writer == null)
                {
                    return;
                }
                foreach (LogLine line in lines)
                {
                    _writer.WriteLine(new string(' ', 4 * line.Indent) + line.Text);
                }
            }
        }

        public void Close()
        {
            lock (this)
            {
                if (_writer != null)
                {
                    _writer.Close();
                    _writer = null;
                }
            }
        }
    }

    public class LogBroadcaster : Log
    {
        private readonly Log[] _logs;

        public LogBroadcaster(bool silentMode, params Log[] logs)
            : base(silentMode)
        {
            _logs = logs;
        }

        public override void Write(IList<LogLine> lines, bool successfulReport)
        {
            if (SilentMode)
            {
                return;
            }
            foreach (Log log in _logs)
            {
                log.Write(lines, successfulReport);
            }
        }

        /// <summary>
        /// Forwards the lines of one report's log XML as one group; it is successful when no
        /// line is red.
        /// </summary>
        public void AppendFromXML(string xml)
        {
            List<LogLine> lines = XElement.Parse(xml).Elements("Line").Select(l => new LogLine(l.Value, (bool)l.Attribute("bold"),
                Color.FromName((string)l.Attribute("color")), IndentLevel + (int)l.Attribute("indent"))).ToList();
            Write(lines, lines.All(l => l.Color.ToArgb() != Color.Red.ToArgb()));
        }
    }

    public static class Logging
    {
        public static TextFileLog GetCrystalReportsUpgradeLog(bool silentMode)
        {
            return new TextFileLog(Path.Combine(StandInRoot.SubFolder("Logs"), "CrystalReportsUpgrade.log"), silentMode);
        }
    }
}
