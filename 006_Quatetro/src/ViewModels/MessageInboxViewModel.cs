using Echo.Entities;
using Joker.Job;
using Quatetro.Domains;
using Quatetro.Services;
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
  /// <summary>
  /// Inbox screen: pages incoming messages through ProcessJob, shows each by its sender and
  /// refreshes the unread badge after every load, delete and read toggle.
  /// </summary>
  public class MessageInboxViewModel : BaseJobPaginatedViewModel
  {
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

    public ICommand NewMessageCommand => new MvxCommand(NewMessage);

    public ICommand ViewMessageCommand
    {
      get
      {
        return new MvxCommand<MessageInboxContainer>((container) =>
        {
          ViewMessage(container);
        });
      }
    }

    public List<Task> m_BadgeTasks = new List<Task>();
    protected IMessageDataService m_MessageDataService;
    protected IBadgeNotificationService m_BadgeService;
    private List<MessageInboxContainer> m_MessageList = new List<MessageInboxContainer>();
    private bool m_SelectionMode;
    private bool m_MessageSelected;
    private bool m_NewListLoad;

    public MessageInboxViewModel(IMessageDataService MessageDataService,
        IBadgeNotificationService BadgeService)
    {
      m_MessageDataService = MessageDataService;
      m_BadgeService = BadgeService;
    }

    public bool SelectionMode
    {
      get
      {
        return m_SelectionMode;
      }
      set
      {
        m_SelectionMode = value;
        RaisePropertyChanged(() => SelectionMode);
      }
    }

    public List<MessageInboxContainer> MessageList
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

    public bool MessageSelected
    {
      get
      {
        // Recomputed from the checkboxes on every read, so the stored flag set by CheckMessage is
        // overwritten here and only the raise from the setter matters.
        m_MessageSelected = false;
        foreach (MessageInboxContainer container in this.MessageList)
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

    public string FooterText
    {
      get
      {
        // FooterText picks one of three texts: nothing when the list is empty, the all-loaded text
        // with the local count once no pages remain, otherwise progress against the server total
        // when it is known. Example: 20 shown, total 57, more pages gives the progress text with
        // 57 and 20.
        var MessagesCount = this.MessageList.Count;
        var TotalMessages = this.ProcessJob.Total;
        if (MessagesCount == 0)
          return "";
        if (!this.ProcessJob.HasMorePages)
          return this.GlobalTextSource.GetText("pagination_all_loaded").Replace("%total%", MessagesCount.ToString());
        // A total of zero or less means the server gave no total, so only the loaded count is
        // shown.
        if (TotalMessages > 0)
          return this.GlobalTextSource.GetText("pagination_progress").Replace("%total%", TotalMessages.ToString()).Replace("%count%", MessagesCount.ToString());
        return this.GlobalTextSource.GetText("pagination_count").Replace("%count%", MessagesCount.ToString());
      }
    }

    public override async Task LoadDataAsync(bool IgnoreCache)
    {
      try
      {
        // A forced reload empties the list, paging state and repository first, so the next page
        // starts from the beginning instead of being appended to stale rows.
        if (IgnoreCache)
        {
          MessageList = new List<MessageInboxContainer>();
          this.ProcessJob.Reset();
          this.m_MessageDataService.Repository.Clear();
        }
        this.AddMessages(await m_MessageDataService.GetCollection(Domains.Message.Mailbox_Type.Inbox, this.ProcessJob, IgnoreCache));
        // Badge tasks are kept in a public list and never awaited here, so their failures do not
        // reach this catch.
        m_BadgeTasks.Add(m_BadgeService.Notify());
      }
      catch (Exception ex)
      {
        this.OnError(ex);
      }
    }

    /// <summary>
    /// Reloads the first NewLimit messages in one request, replacing the list instead of appending
    /// to it.
    /// </summary>
    public async Task LoadDataAsync(bool IgnoreCache, int NewLimit)
    {
      try
      {
        this.ProcessJob.Reset();
        this.ProcessJob.Limit = NewLimit;
        this.NewMessageList(await m_MessageDataService.GetCollection(Domains.Message.Mailbox_Type.Inbox, this.ProcessJob, IgnoreCache));
        m_BadgeTasks.Add(m_BadgeService.Notify());
      }
      catch (Exception ex)
      {
        this.OnError(ex);
      }
      // The limit goes back to 10 even when loading failed, so later paging uses the normal page
      // size.
      ProcessJob.Limit = 10;
      // Set after the reload whether or not it succeeded; the view can take it as the signal that
      // a fresh list arrived.
      this.NewListLoad = true;
    }

    /// <summary>
    /// Replaces the whole list, unlike AddMessages which appends to the current one.
    /// </summary>
    private void NewMessageList(List<Message> NewMessages)
    {
      List<MessageInboxContainer> list = new List<MessageInboxContainer>();
      foreach (Message message in NewMessages)
      {
        MessageInboxContainer item = new MessageInboxContainer(this, message)
        {
          DisplayedName = message.SenderName,
          DisplayedThumbnail = message.SenderThumbnail,
          DisplayedAccountType = message.SenderAccountType
        };
        list.Add(item);
      }
      this.MessageList = list;
      this.RaisePropertyChanged(() => MessageList);
      this.RaisePropertyChanged(() => FooterText);
    }

    private void AddMessages(List<Message> NewMessages)
    {
      List<MessageInboxContainer> list = new List<MessageInboxContainer>();
      foreach (Message message in NewMessages)
      {
        MessageInboxContainer item = new MessageInboxContainer(this, message)
        {
          DisplayedName = message.SenderName,
          DisplayedThumbnail = message.SenderThumbnail,
          DisplayedAccountType = message.SenderAccountType
        };
        list.Add(item);
      }
      this.MessageList.AddRange(list);
      this.RaisePropertyChanged(() => MessageList);
      this.RaisePropertyChanged(() => FooterText);
    }

    /// <summary>
    /// async void: navigation errors are not seen by the caller.
    /// </summary>
    public async void ViewMessage(MessageInboxContainer m)
    {
      await NavigationService.Navigate<MessageReadViewModel, MessageReadViewModel.InitParameter>(new MessageReadViewModel.InitParameter()
      {
        Message_ID = m.BaseEntity.ID,
        MailboxType = Quatetro.Domains.Message.Mailbox_Type.Inbox
      });
    }

    public async void NewMessage()
    {
      await this.NavigationService.Navigate<MessageWriteViewModel>();
    }

    public void DeleteMessage(int pos)
    {
      // Queued on ProcessJob so list edits by index run one after another; pos is read when the
      // block runs, not when it is queued.
      ProcessJob.InvokeLoadingBlock_OnQueue(ProcessingJob.LoadingType.Section, async () =>
          {
            try
            {
              await this.m_MessageDataService.DeleteMessage(this.MessageList[pos].BaseEntity);
              this.MessageList.RemoveAt(pos);
              // Paging is reset and fed the remaining items, so the next page request continues
              // from the new list length rather than from a count that still includes the removed
              // row.
              this.ProcessJob.Reset();
              this.ProcessJob.ItemsAdded(this.MessageList);
            }
            catch (Echo.Exceptions.ServerErrorException exception) when (exception.ServerError != null)
            {
              // A server error carrying details is treated as the message no longer existing: it
              // is dropped from the local repository and the list as if the delete had succeeded,
              // then reported.
              var entity = this.m_MessageDataService.Repository.Find(this.MessageList[pos].BaseEntity.ID);
              if (entity != null)
                this.m_MessageDataService.Repository.Delete(entity);
              this.MessageList.RemoveAt(pos);
              this.ProcessJob.Reset();
              this.ProcessJob.ItemsAdded(this.MessageList);
              OnError(new MessageNotFoundException(GlobalTextSource.GetText("exception_message_not_found"), exception));
            }
            // A new list instance is assigned so bindings that compare by reference see the change
            // and the footer is refreshed.
            this.MessageList = new List<MessageInboxContainer>(this.MessageList);
            m_BadgeTasks.Add(m_BadgeService.Notify());
          }, IgnoreSameOperation: false);
    }

    public void ToggleReadStatus(int pos)
    {
      ProcessJob.InvokeLoadingBlock_OnQueue(ProcessingJob.LoadingType.Section, async () =>
      {
        try
        {
          // The container flips its state before the server call, so IsRead already holds the new
          // value that is sent.
          MessageList[pos].ToggleReadStatus();
          await this.m_MessageDataService.UpdateReadStatus(MessageList[pos].BaseEntity, MessageList[pos].BaseEntity.IsRead);
        }
        catch (Echo.Exceptions.ServerErrorException exception) when (exception.ServerError != null)
        {
          // On a server error the message is taken as gone, so it is removed locally rather than
          // its toggle being undone.
          var entity = this.m_MessageDataService.Repository.Find(this.MessageList[pos].BaseEntity.ID);
          if (entity != null)
            this.m_MessageDataService.Repository.Delete(entity);
          this.MessageList.RemoveAt(pos);
          this.ProcessJob.Reset();
          this.ProcessJob.ItemsAdded(this.MessageList);
          OnError(new MessageNotFoundException(GlobalTextSource.GetText("exception_message_not_found"), exception));
        }
        RaisePropertyChanged(() => this.MessageList);
        m_BadgeTasks.Add(m_BadgeService.Notify());
      }, IgnoreSameOperation: false);
    }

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
