// Stand-in for the report shell (ReflectionStudio) that loads documents: the base class of a document.
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        /// <summary>
        /// The shell hands the document its parameters here.
        /// </summary>
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
