namespace AvatarNinja2.Template.Controls
{
    using System.Xml.Linq;
    using Quasar.GUI;
    using Quasar.GUI.Controls;
    using Quasar.GUI.Controls.GroupControls;
    using Quasar.Language;
    using AvatarNinja2.Scores;

    /// <summary>
    /// The high scores control creator.
    /// </summary>
    public class HighScoresCreator : IGroupControlCreator
    {
        /// <summary>
        /// The instance.
        /// </summary>
        private static HighScoresCreator instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static HighScoresCreator Instance
        {
            // Lazy singleton with no locking, so it is meant to be used from one thread.
            get
            {
                if (instance == null)
                {
                    instance = new HighScoresCreator();
                }

                return instance;
            }
        }

        /// <summary>
        /// Parses the XML.
        /// </summary>
        /// <param name="xe">The xe.</param>
        /// <returns>
        /// The group control
        /// </returns>
        public GroupControl ParseXml(XElement xe, Group group, Layout layout)
        {
            HighScores control = new HighScores(layout, group);
            // The constructor already fetched the data; the XML only sets layout, size and looping
            // afterwards.
            control.parseXml(xe);
            return control;
        }
    }
}
