using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    /// <summary>
    /// Base of the report documents that the shell creates, sets up and shows.
    /// </summary>
    public class DocumentBase : UserControl
    {
        protected DatePicker dateChooser;

        /// <summary>
        /// The caption the shell shows for the document.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The shell hands its parameters in before it shows the document; each document reads the keys it needs.
        /// </summary>
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
