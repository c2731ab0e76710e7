// Stand-in for the engine's GUI layouts (Quasar.GUI): controls, dialogs and menu input; the element
// tree is built through the layout's template so the game's template code runs.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Template;
using Quasar.GUI.Controls.GroupControls;
using Quasar.GUI.Elements;
using Quasar.Input;

namespace Quasar.GUI
{
    public enum DialogOptions { Ok, OkCancel, YesNo }
    public enum DialogResult { Ok, Cancel, Yes, No }

    /// <summary>A shown dialog or message; answered by A (Ok/Yes) or B (Cancel/No).</summary>
    public class Dialog
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public DialogOptions Options { get; internal set; }
        internal Action<DialogResult, PlayerIndex> Callback;
        internal int WaitFrames;
    }

    public static class TemplateManager
    {
        public class TemplateList : Dictionary<string, GameTemplate>
        {
            public void AddTemplate(string name, GameTemplate template) { this[name] = template; }
        }

        public static TemplateList Templates { get; } = new TemplateList();
    }

    public class Control
    {
        internal Element element;

        public Control(Layout layout) { Layout = layout; }

        public Layout Layout { get; private set; }
        public string Id { get; private set; }
        public virtual string ControlType { get { return "Control"; } }
        public event Action<Control> OnRemoved;

        public void SetId(string id) { Id = id; }

        /// <summary>Runs every layout update (no dialog shown); controls poll their input here.</summary>
        public virtual void Update() { }
        public virtual void Dispose() { }

        internal void RaiseRemoved() { if (OnRemoved != null) OnRemoved(this); }
    }

    public class Layout
    {
        static readonly GameTemplate DefaultTemplate = new GameTemplate();
        readonly List<Control> controls = new List<Control>();
        readonly string templateName;
        LayoutElement element;
        DialogNode dialogNode;

        public Layout(string id, string title, string templateName)
        {
            Title = title ?? "";
            this.templateName = templateName;
        }

        public string Title { get; set; }
        public Dialog ActiveDialog { get; private set; }
        public bool IsDialogShown { get { return ActiveDialog != null; } }
        public event Func<Layout, PlayerIndex, bool> OnCancel;

        internal GameTemplate Template
        {
            get
            {
                GameTemplate t;
                return TemplateManager.Templates.TryGetValue(templateName ?? "", out t) ? t : DefaultTemplate;
            }
        }

        /// <summary>The layout's element tree, built through the template on first use.</summary>
        internal LayoutElement Element
        {
            get
            {
                if (element == null)
                {
                    element = new LayoutElement();
                    Template.InitElement(this, element);
                    foreach (Control c in controls) AddElement(c);
                    if (ActiveDialog != null) AddDialogNode();
                }
                return element;
            }
        }

        void AddElement(Control c)
        {
            c.element = Template.CreateControl(c);
            element.addChild(c.element);
        }

        public void AddControl(Control control)
        {
            controls.Add(control);
            if (element != null) AddElement(control);
        }

        /// <summary>A control by path: "id" of a layout control, or "group/id" inside a group.</summary>
        public Control GetControl(string path)
        {
            Control found = null;
            IEnumerable<Control> scope = controls;
            foreach (string part in path.Split('/'))
            {
                found = null;
                if (scope != null)
                    foreach (Control c in scope) if (c.Id == part) { found = c; break; }
                if (found == null) return null;
                Group g = found as Group;
                scope = g != null ? g.Controls : null;
            }
            return found;
        }

        public void Remove(string path)
        {
            Control c = GetControl(path);
            if (c == null) return;
            GroupControl gc = c as GroupControl;
            if (gc != null && gc.Group != null) gc.Group.RemoveControl(gc);
            else controls.Remove(c);
            c.RaiseRemoved();
            if (c.element != null && c.element.Parent != null) c.element.Parent.removeChild(c.element);
        }

        public void ShowDialog(string title, string text, DialogOptions options, Action<DialogResult, PlayerIndex> callback)
        {
            ShowDialog(title, text, options, 0, callback);
        }

        /// <summary>Shows a dialog; input is ignored for the first timeoutMs (60 frames a second).</summary>
        public void ShowDialog(string title, string text, DialogOptions options, int timeoutMs, Action<DialogResult, PlayerIndex> callback)
        {
            CloseDialog();
            ActiveDialog = new Dialog { Title = title, Text = text, Options = options, Callback = callback, WaitFrames = timeoutMs * 60 / 1000 };
            if (element != null) AddDialogNode();
        }

        public void ShowMessage(string title, string text)
        {
            ShowDialog(title, text, DialogOptions.Ok, null);
        }

        void AddDialogNode()
        {
            dialogNode = Template.CreateDialog(this);
            element.addChild(dialogNode);
        }

        void CloseDialog()
        {
            ActiveDialog = null;
            if (dialogNode == null) return;
            element.removeChild(dialogNode);
            dialogNode.Dispose();
            dialogNode = null;
        }

        /// <summary>Menu input for one frame: the dialog if one is shown, else the controls, cancel
        /// (focused group, then the layout) and the focused group's navigation.</summary>
        public void Update()
        {
            PlayerIndex pi = PlayerIndex.One;
            Dialog d = ActiveDialog;
            if (d != null)
            {
                if (d.WaitFrames > 0) { d.WaitFrames--; return; }
                bool yes = InputManager.MenuInteract(ref pi);
                if (!yes && !InputManager.MenuCancel()) return;
                DialogResult result = d.Options == DialogOptions.YesNo ? (yes ? DialogResult.Yes : DialogResult.No)
                    : (yes || d.Options == DialogOptions.Ok ? DialogResult.Ok : DialogResult.Cancel);
                CloseDialog();
                if (d.Callback != null) d.Callback(result, pi);
                return;
            }
            foreach (Control c in controls.ToArray())
            {
                c.Update();
                if (ActiveDialog != null) return;
            }
            Group group = null;
            foreach (Control c in controls) if ((group = c as Group) != null) break;
            if (InputManager.MenuCancel())
            {
                if ((group == null || !group.RaiseCancel(pi)) && OnCancel != null) OnCancel(this, pi);
            }
            else if (group != null) group.HandleInput();
        }

        internal void Dispose()
        {
            CloseDialog();
            foreach (Control c in controls.ToArray()) c.Dispose();
        }
    }

    /// <summary>The scene showing a layout's element tree.</summary>
    public class LayoutScene : Scene
    {
        public LayoutScene(Layout layout) { Add(layout.Element); }
    }
}
