// Stand-in for the engine's menu groups (Quasar.GUI.Controls.GroupControls): a group of buttons
// and selectors with a focused one, moved by Up/Down; per-group configuration and creators.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Quasar.GUI.Elements;
using Quasar.Input;

namespace Quasar.GUI.Controls.GroupControls
{
    public class Group : Control
    {
        internal readonly List<GroupControl> Controls = new List<GroupControl>();
        internal GroupNode Node;

        public Group(Layout layout) : base(layout) { }

        public GroupControl ActiveControl { get; set; }
        public event Func<Group, PlayerIndex, bool> OnCancel;

        /// <summary>Whether focus wraps around, as the group's configuration says.</summary>
        bool Loop
        {
            get
            {
                GroupConfiguration c;
                return Id != null && GroupConfigurationManager.Config.Configs.TryGetValue(Id, out c) && c.Loop;
            }
        }

        public void addControl(GroupControl control)
        {
            Controls.Add(control);
            if (ActiveControl == null) ActiveControl = control;
            if (Node != null) Node.Add(control, Layout.Template.CreateGroupControl(control, this));
        }

        internal void RemoveControl(GroupControl control)
        {
            int i = Controls.IndexOf(control);
            if (i < 0) return;
            Controls.RemoveAt(i);
            if (ActiveControl == control)
                ActiveControl = Controls.Count == 0 ? null : Controls[Math.Min(i, Controls.Count - 1)];
        }

        internal bool RaiseCancel(PlayerIndex pi)
        {
            return OnCancel != null && OnCancel(this, pi);
        }

        /// <summary>Up/Down move the focus, Left/Right go to a focused selector, A presses the focused button.</summary>
        internal void HandleInput()
        {
            int i = Controls.IndexOf(ActiveControl), n = Controls.Count;
            if (n == 0) return;
            int step = InputManager.MenuUpRepeat() ? -1 : InputManager.MenuDownRepeat() ? 1 : 0;
            if (step != 0)
            {
                int next = i + step;
                if (next < 0 || next >= n) next = Loop ? (next + n) % n : i;
                ActiveControl = Controls[next];
                return;
            }
            Selector selector = ActiveControl as Selector;
            if (selector != null)
            {
                if (InputManager.MenuLeftRepeat()) { selector.Move(-1); return; }
                if (InputManager.MenuRightRepeat()) { selector.Move(1); return; }
            }
            PlayerIndex pi = PlayerIndex.One;
            Button button = ActiveControl as Button;
            if (button != null && InputManager.MenuInteract(ref pi)) button.RaiseInteraction(pi);
        }

        public override void Dispose()
        {
            foreach (GroupControl c in Controls.ToArray()) c.Dispose();
        }
    }

    public class GroupControl : Control
    {
        protected Vector2 size;

        public GroupControl(Layout layout, Group group) : base(layout) { Group = group; }

        public Group Group { get; private set; }
        public bool Focused { get { return Group != null && Group.ActiveControl == this && (Layout == null || !Layout.IsDialogShown); } }

        public virtual void parseXml(XElement xe)
        {
            XAttribute id = xe.Attribute("id");
            if (id != null) SetId(id.Value);
        }
    }

    public class Button : GroupControl
    {
        public Button(Layout layout, Group group) : base(layout, group) { }

        public override string ControlType { get { return "Button"; } }
        public string Text { get; set; }
        public event Action<Button, PlayerIndex> OnInteraction;

        internal void RaiseInteraction(PlayerIndex pi) { if (OnInteraction != null) OnInteraction(this, pi); }
    }

    /// <summary>A button with options (key, text), changed by Left/Right.</summary>
    public class Selector : Button
    {
        protected Dictionary<int, string> options = new Dictionary<int, string>();
        protected int currentOption;

        public Selector(Layout layout, Group group) : base(layout, group) { }

        public override string ControlType { get { return "Selector"; } }
        public bool Loop { get; set; } = true;
        public int CurrentOption { get { return currentOption; } }
        public string CurrentOptionValue { get { string v; return options.TryGetValue(currentOption, out v) ? v : ""; } }
        public bool CanSelectPrevious { get { return Loop || Keys.IndexOf(currentOption) > 0; } }
        public bool CanSelectNext { get { int i = Keys.IndexOf(currentOption); return Loop || (i >= 0 && i < options.Count - 1); } }
        public event Action<Selector, int, string> OnChange;

        List<int> Keys { get { List<int> k = new List<int>(options.Keys); k.Sort(); return k; } }

        internal void Move(int step)
        {
            List<int> keys = Keys;
            int n = keys.Count, i = keys.IndexOf(currentOption) + step;
            if (n == 0) return;
            if (i < 0 || i >= n)
            {
                if (!Loop) return;
                i = (i + n) % n;
            }
            if (keys[i] == currentOption) return;
            currentOption = keys[i];
            SendEvent();
        }

        protected virtual void SendEvent()
        {
            if (OnChange != null) OnChange(this, currentOption, CurrentOptionValue);
        }
    }

    public enum GroupNavigateMode { Selector }
    public enum GroupHorizontalLayoutMode { Central }

    public class GroupConfiguration
    {
        public bool Loop { get; set; }
        public GroupNavigateMode NavigateMode { get; set; }
        public Vector2 Position { get; set; }
        public float Margin { get; set; }
        public GroupHorizontalLayoutMode HorizontalMode { get; set; }
    }

    /// <summary>Configurations by group id, applied to groups with that id.</summary>
    public class GroupConfigurationManager
    {
        internal readonly Dictionary<string, GroupConfiguration> Configs = new Dictionary<string, GroupConfiguration>();

        public static GroupConfigurationManager Config { get; } = new GroupConfigurationManager();

        public void AddConfig(string groupId, GroupConfiguration config) { Configs[groupId] = config; }
    }

    public interface IGroupControlCreator { }

    /// <summary>Creators of group controls for layouts read from XML; there are none here, so none is kept.</summary>
    public class GroupControlCreatorManager
    {
        public static GroupControlCreatorManager Instance { get; } = new GroupControlCreatorManager();

        public void addFactory(string controlType, IGroupControlCreator creator) { }
    }
}
