/*
 * Presents the outbox as a paged list of sent messages for binding, each wrapped in a
 * MessageOutboxContainer that shows the receiver's name, thumbnail and account type. Messages come
 * from the message data service, which is handed the inherited ProcessJob so it knows which page
 * and how many items to fetch. LoadDataAsync(bool) appends a page, or starts over when the cache
 * is ignored. The overload with a limit replaces the whole list in one fetch, then puts the page
 * size back to 10. FooterText is worked out from the list count and the job's paging state.
 * Deletion runs on the job's queue and then re-syncs the job with the items still shown.
 */
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services.Network.Message;
using Quatetro.Utils;
using Quatetro.Utils.Exceptions;
using Quatetro.ViewModels.Common;
using Quatetro.ViewModels.Messages;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Quatetro.ViewModels
{
  public class MessageOutboxViewModel : BaseJobPaginatedViewModel
  {
    /// <summary>
    /// Set to true after every limited reload, even when that fetch failed; nothing in this class
    /// sets it back to false.
    /// </summary>
    public bool NewListLoad
    {
      get
      {
        return m_NewListLoad;
      }
      set
      {
        m_NewListLoad = value;
        RaisePropertyChanged(() => NewListLoad);
      }
    }

    /// <summary>
    /// Each read creates a new command instance.
    /// </summary>
    public ICommand NewMessageCommand => new MvxCommand(NewMessage);

    public ICommand ViewMessageCommand
    {
      get
      {
        return new MvxCommand<MessageOutboxContainer>((container) =>
        {
          ViewMessage(container);
        });
      }
    }

    protected IMessageDataService m_MessageDataService;
    /// <summary>
    /// Starts as an empty list, so the first reads of FooterText and MessageSelected see a count of
    /// zero.
    /// </summary>
    private List<MessageOutboxContainer> m_MessageList = new List<MessageOutboxContainer>();
    private bool m_MessageSelected;
    private bool m_NewListLoad;

    public MessageOutboxViewModel(IMessageDataService MessageDataService)
    {
      this.m_MessageDataService = MessageDataService;
    }

    public List<MessageOutboxContainer> MessageList
    {
      get
      {
        return m_MessageList;
      }
      set
      {
        m_MessageList = value;
        RaisePropertyChanged(() => MessageList);
        RaisePropertyChanged(() => FooterText);
      }
    }

    /// <summary>
    /// The getter ignores the stored value and rescans ItemChecked on every read, stopping at the
    /// first checked item. The private setter is there only so CheckMessage can raise the change
    /// notification.
    /// </summary>
    public bool MessageSelected
    {
      get
      {
        m_MessageSelected = false;
        foreach (MessageOutboxContainer container in this.MessageList)
        {
          if (container.ItemChecked == true)
          {
            m_MessageSelected = true;
            break;
          }
        }
        return m_MessageSelected;
      }

      private set
      {
        m_MessageSelected = value;
        RaisePropertyChanged(() => MessageSelected);
      }
    }

    /// <summary>
    /// Four cases, checked in order: an empty list gives an empty string, and a job with no more
    /// pages gives the all-loaded text with the count. A known total gives the progress text, and
    /// otherwise only the count is shown. Example: 20 items loaded, Total 57 and more pages left
    /// gives pagination_progress with %total% 57 and %count% 20.
    /// </summary>
    public string FooterText
    {
      get
      {
        var MessagesCount = this.MessageList.Count;
        var TotalMessages = this.ProcessJob.Total;
        if (MessagesCount == 0)
          return "";
        if (!this.ProcessJob.HasMorePages)
          return this.GlobalTextSource.GetText("pagination_all_loaded").Replace("%total%", MessagesCount.ToString());
        if (TotalMessages > 0)
          return this.GlobalTextSource.GetText("pagination_progress").Replace("%total%", TotalMessages.ToString()).Replace("%count%", MessagesCount.ToString());
        return this.GlobalTextSource.GetText("pagination_count").Replace("%count%", MessagesCount.ToString());
      }
    }

    /// <summary>
    /// When IgnoreCache is true, the list, the paging state and the repository are cleared before
    /// the fetch, so the result becomes the first page. Otherwise the fetched page is appended. Any
    /// exception goes to OnError and leaves the list as it was.
    /// </summary>
    public override async Task LoadDataAsync(bool IgnoreCache)
    {
      try
      {
        if (IgnoreCache)
        {
          MessageList = new List<MessageOutboxContainer>();
          this.ProcessJob.Reset();
          this.m_MessageDataService.Repository.Clear();
        }
        this.AddMessages(await m_MessageDataService.GetCollection(Domains.Message.Mailbox_Type.Outbox, this.ProcessJob, IgnoreCache));
      }
      catch (Exception ex)
      {
        this.OnError(ex);
      }
    }

    /// <summary>
    /// Resets paging and fetches up to NewLimit items in one request, which replace the current
    /// list. This lets, for example, a reload show 30 items at once instead of several pages of 10.
    /// </summary>
    public async Task LoadDataAsync(bool IgnoreCache, int NewLimit)
    {
      try
      {
        this.ProcessJob.Reset();
        this.ProcessJob.Limit = NewLimit;
        this.NewMessageList(await m_MessageDataService.GetCollection(Domains.Message.Mailbox_Type.Outbox, this.ProcessJob, IgnoreCache));
      }
      catch (Exception ex)
      {
        this.OnError(ex);
      }
      // Runs after the try/catch, so the page size returns to 10 whether or not the fetch
      // succeeded.
      ProcessJob.Limit = 10;
      this.NewListLoad = true;
    }

    /// <summary>
    /// Builds containers for the fetched messages and assigns them as a new list. Because it
    /// replaces the list, the old items are dropped.
    /// </summary>
    private void NewMessageList(List<Message> NewMessages)
    {
      List<MessageOutboxContainer> list = new List<MessageOutboxContainer>();
      foreach (Message message in NewMessages)
      {
        MessageOutboxContainer item = new MessageOutboxContainer(this, message)
        {
          DisplayedName = message.ReceiverName,
          DisplayedThumbnail = message.ReceiverThumbnail,
          DisplayedAccountType = message.ReceiverAccountType
        };
        list.Add(item);
      }
      this.MessageList = list;
      this.RaisePropertyChanged(() => MessageList);
      this.RaisePropertyChanged(() => FooterText);
    }

    /// <summary>
    /// Appends to the existing list in place. The setter is not used here, so both change
    /// notifications are raised by hand.
    /// </summary>
    private void AddMessages(List<Message> NewMessages)
    {
      List<MessageOutboxContainer> list = new List<MessageOutboxContainer>();
      foreach (Message message in NewMessages)
      {
        MessageOutboxContainer item = new MessageOutboxContainer(this, message)
        {
          DisplayedName = message.ReceiverName,
          DisplayedThumbnail = message.ReceiverThumbnail,
          DisplayedAccountType = message.ReceiverAccountType
        };
        list.Add(item);
      }
      this.MessageList.AddRange(list);
      this.RaisePropertyChanged(() => MessageList);
      this.RaisePropertyChanged(() => FooterText);
    }

    /// <summary>
    /// Opens the reader for this container's entity ID and marks it as coming from the Outbox.
    /// </summary>
    public async void ViewMessage(MessageOutboxContainer m)
    {
      await NavigationService.Navigate<MessageReadViewModel, MessageReadViewModel.InitParameter>(new MessageReadViewModel.InitParameter()
      {
        Message_ID = m.BaseEntity.ID,
        MailboxType = Quatetro.Domains.Message.Mailbox_Type.Outbox
      });
    }

    public async void NewMessage()
    {
      await this.NavigationService.Navigate<MessageWriteViewModel>();
    }

    /// <summary>
    /// pos indexes MessageList at call time. The container is taken before the work is queued, so
    /// list changes made before the block runs do not change which message is deleted.
    /// </summary>
    public void DeleteMessage(int pos)
    {
      var container = this.MessageList[pos];
      ProcessJob.InvokeLoadingBlock_OnQueue(ProcessingJob.LoadingType.Section, async () =>
      {
        try
        {
          await this.m_MessageDataService.DeleteMessage(container.BaseEntity);
          this.MessageList.Remove(container);
          // Resetting and then reporting the remaining items sets the job's loaded count to what
          // is still displayed.
          this.ProcessJob.Reset();
          this.ProcessJob.ItemsAdded(this.MessageList);
        }
        catch (Echo.Exceptions.ServerErrorException exception) when (exception.ServerError != null)
        {
          // A server-reported error is handled as "message not found". Any local repository copy
          // is removed, and the item is dropped from the list as if the delete had worked. The job
          // is re-synced and the error is reported. Other exceptions leave this block without
          // these steps.
          var entity = this.m_MessageDataService.Repository.Find(container.BaseEntity.ID);
          if (entity != null)
            this.m_MessageDataService.Repository.Delete(entity);
          this.MessageList.Remove(container);
          this.ProcessJob.Reset();
          this.ProcessJob.ItemsAdded(this.MessageList);
          OnError(new MessageNotFoundException(GlobalTextSource.GetText("exception_message_not_found"), exception));
        }
        // Assigning a new list instance makes the setter raise MessageList and FooterText, so
        // bound views pick up the removal.
        this.MessageList = new List<MessageOutboxContainer>(this.MessageList);
      }, IgnoreSameOperation: false);
    }

    /// <summary>
    /// Counts the checked items and assigns the result, which raises the MessageSelected
    /// notification so bindings read the getter again.
    /// </summary>
    public void CheckMessage()
    {
      var amount = this.MessageList.Count((m) =>
      {
        return m.ItemChecked;
      });
      this.MessageSelected = amount > 0;
    }
  }
}
