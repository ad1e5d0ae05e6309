/*
 * Shows one page of private messages with a summary line, a notification count and page
 * navigation. While enabled, it listens to UrbanMails updates for the summary and the
 * notification. The list itself is rebuilt from UrbanMails' mails on enable and after each page
 * fetch. Changing page updates the page index, requests that page and refreshes the counter at
 * once; the response goes to UrbanMails before the page count and rows refresh.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MessagesView : View {

	public GameObject prefabMailItem;
	public PopupNewMessage popupNewMessage;

	public TextMeshProUGUI pageSubtitle;
	public RectTransform contentMailPanel;

	[Header("Pagination")]
	public RectTransform paginationPanel;
	public Button leftNavBtn;
	public Button rightNavBtn;
	public TextMeshProUGUI paginationTxt;

	private List<GameObject> _mailsList;
	private int _maxPagesCount;
	private int _currentIndexPagination;

	void OnEnable () {
		//UI Events
		UrbanMails.OnUpdateMails += UpdateInfos;
		UrbanMails.OnUpdateMails += UpdateNotification;

		//Update all
		UpdateInfos ();
		UpdateMailList ();
		UpdateNotification ();

		//Sync with UrbanMails
		_maxPagesCount = UrbanMails.Instance.TotalCountPages;

		UpdatePaginationDisplay ();
	}

	void OnDisable(){
		//UI Events
		UrbanMails.OnUpdateMails -= UpdateInfos;
		UrbanMails.OnUpdateMails -= UpdateNotification;
	}

	public void UpdateNotification(){
		int mails = UrbanMails.Instance.UnreadMessagesTotal;
		if (mails > 0) {
			ShowNotification (mails);
		} else {
			HideNotification ();
		}
	}

	public void UpdateInfos(){		
		int messages = UrbanMails.Instance.NbTotalMessages;
		int unread = UrbanMails.Instance.UnreadMessagesTotal;
		pageSubtitle.text = Loc.I._ ("You have {0} messages with {1} unread", messages, unread);

	}

	public void RefreshMessageList(){
		// Update messages
		APIRequest request = new APIRequest ();
		request.AddApiCall (new APICall ("players.getPrivatesMessages", 
			new Dictionary<string, object>{{"page", _currentIndexPagination }, {"nbPerPage", UrbanMails.NB_MSG_TO_LOAD }},
			ReceiveMessagesSuccess, null));
		request.SetMuted (false, false);
		UrbanAPIClient.Instance.DoAPIRequestWithDelay (request, 0);
	}

	private void UpdateMailList() {
		// Old rows are destroyed before rebuilding, so the panel holds only the current page.
		if(_mailsList != null) {
			foreach(var v in _mailsList) {
				Destroy(v);
			}
			_mailsList.Clear();
		}
		_mailsList = new List<GameObject>();

		foreach (Mail mail in UrbanMails.Instance.GetMails()) {
			GameObject mailItem = Instantiate(prefabMailItem);
			mailItem.transform.SetParent(contentMailPanel, false);

			MessageItem mItem = mailItem.GetComponent<MessageItem>();
			if (mItem != null) {
				mItem.SetMail(mail);
			}
			_mailsList.Add(mailItem);
		}
		// Keeps the pagination panel after the mail rows in the content panel.
		paginationPanel.SetAsLastSibling ();
	}

	private void ReceiveMessagesSuccess(Properties context, Items items){

		UrbanMails.Instance.ReceiveMessagesSuccess (context, items);

		//Update
		_maxPagesCount = UrbanMails.Instance.TotalCountPages;
		UpdatePaginationDisplay ();
		UpdateMailList ();
	}

	public void OnNewMessage (){
		if (popupNewMessage != null) {
			popupNewMessage.gameObject.SetActive (true);
			popupNewMessage.Show (true);
		}
	}

	//PAGINATION

	public void UpdatePagination(){
		RefreshMessageList ();
		UpdatePaginationDisplay ();
	}

	public void UpdatePaginationDisplay(){
		// The index is zero-based but shown one-based: index 0 of 3 pages reads "1/3", with the
		// left button disabled and the right button enabled.
		paginationTxt.text = (_currentIndexPagination + 1) + "/" + _maxPagesCount;
		leftNavBtn.interactable = (_currentIndexPagination == 0) ? false : true;
		// With zero pages the test 0 < -1 fails, so the right button stays disabled and the text
		// reads "1/0".
		rightNavBtn.interactable = _currentIndexPagination < (_maxPagesCount - 1) ? true : false;
	}

	public void OnPreviousPage(){
		if (_currentIndexPagination > 0) {
			_currentIndexPagination--;
			UpdatePagination ();
		}
	}

	public void OnNextPage(){
		if (_currentIndexPagination < (_maxPagesCount - 1)) {
			_currentIndexPagination++;
			UpdatePagination ();
		}
	}
}
