using Fenratro.Flow;
using Fenratro.UI;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using Newtonsoft.Json;


namespace Fenratro.Data
{
    /// <summary>
    /// Runtime reading state of one book; the table record is reloaded by Id and not serialized.
    /// </summary>
    [Serializable]
    public class BookData : IBook
    {
        [JsonIgnore, IgnoreMember] private Book _item;
        [IgnoreMember, JsonIgnore]
        public IDataProvider Data => Game.Data;
        public bool IsWatch = false;
        private int _currentReadTime = 0;
        public bool IsReadFinish = false;
        public string Id { get; set; }
        public int CurrentReadTime { get => _currentReadTime; set => _currentReadTime = value; }


        [JsonIgnore,IgnoreMember, Filter]
        public Book Item
        {
            get
            {
                if(_item == null)
                {
                    // A missing record is not cached, so a later call tries the lookup again.
                    var item = Game.Data.Get<Book>(Id);
                    if (item == null)
                        return null;
                    _item = item;
                }
                
                return _item;
            }
            set
            {
                _item = value;
            }
        }
        public void AddReadTime()
        {
            // Once finished, further reads neither count up nor grant rewards again.
            if (IsReadFinish)
                return;
            _currentReadTime += 1;
            IsReadFinish = CheckReadFinish();
            if(IsReadFinish && Item != null)
            {
                if(Item.ReadEffect == null)
                {
                    UnityEngine.Debug.Log("書籍閱讀效果資料未填或有誤");
                }
                else
                {
                    // Rewards are granted only on the read that reaches the limit; unknown reward
                    // ids are skipped.
                    for(int i=0;i< Item.ReadEffect.Count; i++)
                    {
                        var reward = Data.Get<Reward>(Item.ReadEffect[i]);
                        if (reward == null)
                            continue;
                        reward.GetValue();
                    }
                }
                
            }
        }
        public bool CheckReadFinish()
        {
            if (Item == null)
                return false;
            return _currentReadTime >= Item.MaxReadTime;
        }

        /// <summary>
        /// Returns the stored flag, but false whenever the book record cannot be found.
        /// </summary>
        public bool GetReadFinish()
        {
            if (Item == null)
                return false;
            return IsReadFinish;
        }

    }
    [MessagePackFormatter(typeof(Data.Converter.InheritableDictionaryFormatter<string, BookData, ReadBookManager>))]
    public class ReadBookManager : InheritableDictionary<string, BookData>
    {
        [IgnoreMember, JsonIgnore]
        public UIManager UI => Game.UI;
        [IgnoreMember, JsonIgnore]
        public IDataProvider Data => Game.Data;

        public ReadBookManager() { }

        /// <summary>
        /// Unknown ids that exist in the Book table get a new entry with no Id set; ConfirmReading
        /// sets it later.
        /// </summary>
        public override BookData this[string id]
        {
            get
            {
                if (!ContainsKey(id))
                {
                    var item = Data.Get<Book>(id);
                    if (item == null)
                    {
                        throw new Exception($"請檢查{nameof(BookData)}.txt 是否有該ID : {id}");
                    }
                    try
                    {
                        BookData cid = new BookData();
                        Add(id, cid);
                    }
                    catch (Exception e)
                    {
                        throw new Exception($"找不到或讀取錯誤，{nameof(CharacterInfo)} ID = {id} , 其他資訊: {e}");
                    }
                }
                return base[id];
            }
            set
            {
                if (ContainsKey(id) && base[id] != null)
                {
                    Remove(id);
                }
                if (value != null)
                {
                    Add(id, value);
                }
            }
        }
        /// <summary>
        /// Gives each book in turn; duplicates are logged and skipped.
        /// </summary>
        public void GetBook(string[] id)
        {
            for(int i=0;i<id.Length; i++)
            {
                GetBook(id[i]);
            }
        }
         public void GetBook(string id)
        {
            // Locks the check and the add together, so two calls for the same id add only one
            // entry.
            lock (this)
            {
                if (ContainsKey(id))
                {
                    Logger.Log($"已經給過ID:{id}的書籍, 請檢查在哪裡給過了", Logger.LogLevel.MESSAGE);
                    return;
                }
                BookData book = new BookData { Id = id };
                Add(id, book);
            }
        }
        
        public void Watch(string Id)
        {
            var x = this[Id];
            if (x != null)
                x.IsWatch = true;
        }
        
        /// <summary>
        /// True when at least one visible, unfinished book has not been looked at yet.
        /// </summary>
        public bool HadNewBook()
        {
            int newbook = bookDatas().Where(x => this[x.Id].IsWatch == false).ToList().Count();
            if (newbook > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Owned books whose show condition passes and that are not finished, in table order.
        /// </summary>
        public List<Book> bookDatas()
        {
            Dictionary<string, Book> book = Data.Get<Book>();
            IEnumerable<Book> query = book.Where(x => this.ContainsKey(x.Key)).Select(x => x.Value)
                .Where(x => x.ShowCondition == null || x.ShowCondition.GetValue<bool>())
                .Where(x => CheckBook(x.Id) == false);
            var list = query.ToList();

            return list;
        }
        private bool CheckBook(string _id)
        {
            return this[_id].GetReadFinish();
        }
        /// <summary>
        /// Sets the Id, because entries made by the indexer are created without one.
        /// </summary>
        public bool ConfirmReading(string _id)
        {
            BookData reading = this[_id];
            reading.Id = _id;
            reading.AddReadTime();
            return reading.CheckReadFinish();
        }
        public UIReading OpenUIReading()
        {
            return UI.Open<UIReading>();
        }
    }
}
