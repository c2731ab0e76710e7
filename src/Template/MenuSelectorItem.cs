/*
 * Menu entry that wraps a selector. It plays the selector sound both when the selection changes
 * and when the entry is interacted with. Each update, after the base update, it relabels the entry
 * as the selector's text followed by the current option.
 */
using System;
using Quasar.GUI.Controls.GroupControls;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Template;

namespace AvatarNinja2.Template
{
  /// <summary>
  /// Simple selector item that plays a sound when used or changed.
  /// </summary>
  public class MenuSelectorItem : MenuButtonItem
  {
    Selector selector;

    public MenuSelectorItem(Selector selector) : base(selector) {
      selector.OnChange += OnChange;
      this.selector = selector;
    }

    void OnChange(Selector selectorChanged, int selection, String value) {
      GameTemplate.SelectorAudio.Start();
    }

    protected override void OnInteraction(Button buttonPressed, PlayerIndex whoPressed) {
      GameTemplate.SelectorAudio.Start();
    }

    protected override void DoUpdate() {
      base.DoUpdate();
      // The cast requires the selector to also be a Button, and the label is rebuilt on every
      // update so it always follows the current option.
      text.Text = ((Button) selector).Text + ": " +selector.CurrentOptionValue;
    }

    public override void Dispose() {
      // After the first Dispose the field is null, so the guard lets Dispose be called again
      // without failing.
      if (selector != null)
        selector.OnChange -= OnChange;
      selector = null;
      base.Dispose();
    }
  }
}
