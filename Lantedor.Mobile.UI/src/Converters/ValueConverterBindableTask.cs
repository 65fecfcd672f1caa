/*
 * Specializes BindableTask for object results, passing the task and default value straight to the
 * base constructor.
 */
using Lantedor.Mobile.Core.Mvvm;
using System.Threading.Tasks;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class ValueConverterBindableTask : BindableTask<object>
    {
        public ValueConverterBindableTask(Task<object> task, object defaultValue) : base(task, defaultValue)
        {
            
        }
    }
}
