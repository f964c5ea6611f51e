/*
 * Target of MessageReadViewModel's navigation after each message action; it holds no state of its
 * own.
 */
using Quatetro.ViewModels.Common;

namespace Quatetro.ViewModels.Messages
{
	public class MessageViewModel : BaseViewModel
	{
		public MessageViewModel()
		{

		}
	}
}
