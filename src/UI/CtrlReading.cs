using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the reading form: lists the books held and not finished, by tab, shows the
    /// chosen one and reads it once, which counts toward finishing it.
    /// </summary>
    public class CtrlReading : CtrlFrom
    {
        private const string confirmHintId = "SecondaryInterface0901";
        private const string librarianName = "SecondaryInterface0902";

        private UIReading view;

        private List<Book> books = new List<Book>();

        private int bookIndex;

        public CtrlReading(UIReading view)
        {
            this.view = view;
        }

        /// <summary>
        /// Marks the tabs that hold a book not looked at yet.
        /// </summary>
        public void OnShow()
        {
            var all = GameData.ReadBookManager.bookDatas();
            foreach (BookTab tab in System.Enum.GetValues(typeof(BookTab)))
            {
                bool hasNew = all.Any(book => book.BookTab == tab && !GameData.ReadBookManager[book.Id].IsWatch);
                view.UpdateTabNotice((int)tab, hasNew);
            }
        }

        public void UpdateBooks(int tab)
        {
            books = GameData.ReadBookManager.bookDatas().Where(book => (int)book.BookTab == tab).ToList();
            bookIndex = 0;
            view.UpdateBook(books.Count, true);
        }

        public void UpdateBookBtn(IScrollItme item)
        {
            Book book = books[item.Index];
            var info = new BookItemInfo();
            info.ItemIcon = book.Icon;
            info.ItemName = book.Name;
            info.IsConditionPass = book.ReadCondition == null || book.ReadCondition.GetValue<bool>();
            info.IsShowSign = !GameData.ReadBookManager[book.Id].IsWatch;
            item.UpdateWidget(info);
        }

        public void SetFirstSelect() => bookIndex = 0;

        public void UpdateIntroduction(int index)
        {
            if (index < 0 || index >= books.Count) return;
            bookIndex = index;
            Book book = books[index];
            GameData.ReadBookManager.Watch(book.Id);

            var info = new BookIntroductionInfo();
            info.Icon = book.Icon;
            info.Name = book.Name;
            info.Description = book.Description;
            info.CurrentReadTime = GameData.ReadBookManager[book.Id].CurrentReadTime;
            info.MaxReadTime = book.MaxReadTime;
            info.ConditionDescription = ReplaceString(book.ReadConditionDescription ?? string.Empty);
            view.UpdateBookIntroduction(info);

            var mixed = new MixedStudyIntroductionInfo();
            mixed.Icon = book.Icon;
            mixed.Name = book.Name;
            mixed.ReadEffect = book.Remark;
            mixed.Description = book.Description;
            view.UpdateMixedStudyIntroduction(mixed);

            bool canRead = book.ReadCondition == null || book.ReadCondition.GetValue<bool>();
            view.UpdataNPCTalk(GetTalk(canRead ? book.TipsCanRead : book.TipsCanNotRead));
        }

        /// <summary>
        /// One of the librarian's lines, picked at random; none when the book has none.
        /// </summary>
        private NPCTalk GetTalk(List<string> tips)
        {
            if (tips == null || tips.Count == 0) return null;
            string id = tips[UnityEngine.Random.Range(0, tips.Count)];
            return new NPCTalk
            {
                Name = Data.Get<StringTable>(librarianName)?.Text,
                Talk = ReplaceString(Data.Get<StringTable>(id)?.Text ?? id),
            };
        }

        public void UpdateNoneBook()
        {
            view.UpdateBookIntroduction(null);
            view.UpdateMixedStudyIntroduction(null);
            view.UpdataNPCTalk(null);
        }

        /// <summary>
        /// Asks to confirm reading the chosen book, or says what it needs.
        /// </summary>
        public void OpenConfirmWindow()
        {
            if (bookIndex < 0 || bookIndex >= books.Count) return;
            Book book = books[bookIndex];
            if (book.ReadCondition != null && !book.ReadCondition.GetValue<bool>())
            {
                view.OpenConditionFailWindow(ReplaceString(book.ReadConditionDescription ?? string.Empty));
                return;
            }
            string message = Data.Get<StringTable>(confirmHintId)?.Text ?? "{0}";
            view.OpenConfirmWindow(string.Format(message, book.Name));
        }

        /// <summary>
        /// Reads the book once (its gain lands when this finishes it) and plays the reading
        /// movie, the finishing one on the last read.
        /// </summary>
        public void ConfirmReading()
        {
            Book book = books[bookIndex];
            bool finished = GameData.ReadBookManager.ConfirmReading(book.Id);
            view.OnReading(finished ? book.ReadFinishMovie : book.NotReadFinishMovie);
        }
    }
}
