// Stand-in for RAIN, the enemies' AI: the rig and its working memory, with no behaviour tree that
// reads it. The other namespaces are those that GameManager imports and never uses.
using System.Collections.Generic;

namespace RAIN.Core
{
	public class AIRig : UnityEngine.MonoBehaviour
	{
		public AI AI = new AI();
	}

	public class AI
	{
		public WorkingMemory WorkingMemory = new WorkingMemory();
	}

	public class WorkingMemory
	{
		readonly Dictionary<string, object> items = new Dictionary<string, object>();

		public void SetItem<T>(string itemName, T value) { items[itemName] = value; }

		public T GetItem<T>(string itemName)
		{
			object value;
			return items.TryGetValue(itemName, out value) ? (T)value : default(T);
		}
	}
}

namespace RAIN.Minds { }
namespace RAIN.Perception { }
namespace RAIN.Motion { }
namespace RAIN.Navigation.Graph { }
namespace RAIN.Navigation.Targets { }
namespace RAIN.Animation { }
namespace RAIN.Utility { }
namespace RAIN.Action { }
namespace RAIN.BehaviorTrees { }
namespace RAIN.Util { }
