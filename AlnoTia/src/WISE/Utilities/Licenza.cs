/*
 * Declares an empty class with only a do-nothing parameterless constructor.
 */
namespace WISE.Utilities
{
	public class Licenza
	{		
		public Licenza()
		{
		}
	}
}
