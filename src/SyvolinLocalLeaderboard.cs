using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// @class:		SyvolinLocalLeaderboard
/// @brief：	本地文件排行榜
/// </summary>
public class SyvolinLocalLeaderboard
{
    private string filePathName = "";		//文件路径名
    private string shortFileName = "";      //文件短名
    private int maxRecordCount = 20;		//文件最大记录条数
    List<LeaderboardItemRecord> myList = new List<LeaderboardItemRecord>();
    /// <summary>
    /// The construct.
    /// </summary>
    public SyvolinLocalLeaderboard()
    {
        this.filePathName = Application.persistentDataPath + "/" + "data.dat";
        this.shortFileName = "data.dat";
        this.maxRecordCount = 20;
        // The encryption settings are static on EasySave, so each instance resets them for every
        // other save and load in the game.
        EasySave.encryptionOn = true;
        EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
        // The return value is ignored here; when the load fails the leaderboard starts with an
        // empty list.
        LoadDataFromFile();
    }
    /// <summary>
    /// The construct.
    /// </summary>
    /// <param name="fileName">file name.</param>
    /// <param name="maxItemCount">Max item count.</param>
    public SyvolinLocalLeaderboard(string fileName, int maxItemCount = 20)
    {
        this.shortFileName = fileName;
        this.filePathName = Application.persistentDataPath + "/" + fileName;
        this.maxRecordCount = maxItemCount;
        EasySave.encryptionOn = true;
        EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
        LoadDataFromFile();
    }


    /// <summary>
    /// 获取List列表
    /// </summary>
    public List<LeaderboardItemRecord> MyList
    {
        get { return myList; }
        set { myList = value; }
    }

    /// <summary>
    /// Gets the score by index.
    /// </summary>
    /// <returns>The score by index.</returns>
    /// <param name="index">Index.</param>
    public ulong GetScoreByIndex(int index)
    {
        ulong score = 0;

        if (MyList != null && index >= 0 && index < MyList.Count)
        {
            score = MyList[index].GetScore;
        }
        else
        {
            score = 0;
        }

        return score;
    }

    /// <summary>
    /// 文件文件是否存在
    /// </summary>
    /// <returns><c>true</c>, if the file exists at the path, <c>false</c> otherwise.</returns>
    /// <param name="fullFilePathName">Full file path name.</param>
    private bool FileIsExistsAtPath(string fullFilePathName)
    {
        FileInfo t = new FileInfo(fullFilePathName);
        if (t.Exists)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 根据积分获取排序位置。
    /// 0-n，未进入排行则返回-1
    /// </summary>
    /// <returns>The rank with score.</returns>
    /// <param name="score">Score.</param>
    public int GetRankWithScore(ulong score)
    {
        // Returns the first index whose score is strictly lower than the given one, so a tie ranks
        // below existing equal scores, else the end of a board that has room. Example: a full
        // board of 900, 500, 500 and a score of 500 returns -1; 600 returns 1. The scan assumes
        // the list is already sorted highest first.
        int currMaxCount = MyList.Count;

        for (int i = 0; i < currMaxCount; i++)
        {
            if (score > (MyList[i].GetScore))
            {
                return i;
            }
        }
        if (currMaxCount < maxRecordCount)
        {
            return currMaxCount;
        }

        return -1;
    }
    /// <summary>
    /// 向排行列表添加新纪录。
    ///  如果新加的记录已经超过了排行榜最大记录数，则删除多出的记录,让总纪录数保持和排行榜大小的一致。
    /// </summary>
    /// <param name="score">Score.</param>
    /// <param name="name">Name.</param>
    public void AddNewRecord(ulong score, string name = "")
    {
        LeaderboardItemRecord item = new LeaderboardItemRecord(score, name);

        MyList.Add(item);

        // Sorting after the add keeps the list highest first, which both the trim below and
        // GetRankWithScore rely on. List.Sort is not stable, so equal scores may swap order.
        MyList.Sort(new IComparerItemRecord());

        //当超过了最大记录数则减去最小的那个记录
        //切割的方式来减去多出的记录数。
        if (MyList.Count > maxRecordCount)
        {
            int max_index = MyList.Count;
            MyList.RemoveRange(maxRecordCount, max_index - maxRecordCount);
        }

    }


    /// <summary>
    /// Dels the index of the record by.
    /// </summary>
    /// <param name="idx">Index.</param>
    public void DelRecordByIndex(int idx)
    {
        // A negative index is not rejected here and makes RemoveAt throw; an index at or past
        // Count leaves the list unchanged but it is still re-sorted.
        if (idx < MyList.Count)
        {
            MyList.RemoveAt(idx);
        }
        MyList.Sort(new IComparerItemRecord());
    }
    /// <summary>
    /// 保存数据。
    /// 如果文件名为空则不改变文件路径。
    /// </summary>
    /// <returns>The data to file.</returns>
    /// <param name="fileName">fileName</param>
    public bool SaveDataToFile(string fileName = "")
    {
        // A non-empty name changes the file for this and later calls.
        if (string.Empty != fileName)
        {
            shortFileName = fileName;
            filePathName = Application.persistentDataPath + "/" + fileName;
        }
        return CreateNewDataToFile();
    }

    /// <summary>
    /// Inits the data with filename.
    /// </summary>
    /// <returns><c>true</c>, if data with filename was exists, <c>false</c> otherwise.</returns>
    public bool InitDataWithFileName()
    {
        bool important_file_existed = false;

        important_file_existed = FileIsExistsAtPath(filePathName);

        if (important_file_existed)
        {
            // An existing file that fails to deserialize is overwritten with the current in-memory
            // list, so a load failure replaces the stored table.
            if (!LoadDataFromFile())
            {
                CreateNewDataToFile();
            }
        }
        else
        {
            CreateNewDataToFile();
        }

        return important_file_existed;
    }




    //更改utf8格式
    #region UTF8格式

    private	   string UTF8ByteArrayToString(byte[] characters)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        string constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    private	byte[] StringToUTF8ByteArray(string pXmlString)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }
    #endregion

    /// <summary>
    /// 序列化对象到字符串
    /// </summary>
    /// <returns>The serialized string.</returns>
    private  string SerializeObject(object pObject)
    {
        string XmlizedString = null;
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(List<LeaderboardItemRecord>));
        System.Xml.XmlTextWriter pTxtWriter = new System.Xml.XmlTextWriter(memoryStream, Encoding.UTF8);

        xs.Serialize(pTxtWriter, pObject);
        // The writer's base stream is the same MemoryStream; the bytes are read only after
        // Serialize has returned.
        memoryStream = (System.IO.MemoryStream)pTxtWriter.BaseStream;
        // Encoding.UTF8 on the writer emits a byte order mark, so the string can start with it;
        // DeserializeObject takes it back through the same UTF-8 bytes.
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());

        return XmlizedString;
    }

    /// <summary>
    /// 把字符串反序列化
    /// </summary>
    /// <returns>The deserialized object.</returns>
    /// <param name="pXmlizedString">P xmlized string.</param>
    private	object DeserializeObject(string pXmlizedString)
    {
        System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(List<LeaderboardItemRecord>));
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(StringToUTF8ByteArray(pXmlizedString));

        return xs.Deserialize(memoryStream);
    }

    /// <summary>
    /// Creates the new data to file.
    /// </summary>
    /// <returns><c>true</c>, if new data to file was created, <c>false</c> otherwise.</returns>
    private bool CreateNewDataToFile()
    {
        try
        {
            // EasySave encrypts with the password set in the constructor, since encryptionOn is
            // set before any save or load.
            EasySave.saveString(SerializeObject(MyList), shortFileName);
        }
        catch (Exception x)
        {
            Debug.LogError(x.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 把字符串反序列化
    /// </summary>
    /// <returns><c>true</c>, if data from file was loaded, <c>false</c> otherwise.</returns>
    private bool LoadDataFromFile()
    {
        // loadString runs outside the try, so only a failure while deserializing is caught and
        // turned into false.
        string myText = EasySave.loadString(shortFileName);
        try
        {
            // On failure MyList keeps its previous value, which is an empty list when this runs
            // from a constructor.
            MyList = (List<LeaderboardItemRecord>)DeserializeObject(myText);
        }
        catch (Exception x)
        {
            Debug.LogError(x.Message);
            return false;
        }
        return true;
    }


    /// <summary>
    /// @class:		LeaderboardItemRecord
    /// @brief：	根据字段分为几个属性。
    /// @arg:		score 排行榜-用户分数
    /// @arg:		name 排行榜-用户昵称
    /// @arg:		time 排行榜-用户-提交记录时间
    /// </summary>
    public class LeaderboardItemRecord
    {
        public ulong userScore;
        public string userName;
        public DateTime submitTime;

        /// <summary>
        /// The construct.
        /// </summary>
        public LeaderboardItemRecord()
        {
            // The parameterless constructor is needed by XmlSerializer to rebuild records when
            // loading.
            userScore = 0;
            userName = string.Empty;
            submitTime = DateTime.Now;
        }
        /// <summary>
        /// The construct.
        /// </summary>
        /// <param name="s">score</param>
        /// <param name="n">name</param>
        public LeaderboardItemRecord(ulong s, string n)
        {
            userScore	= s;
            userName	= n;
            submitTime	= DateTime.Now;
        }
        public ulong GetScore { get { return userScore; } }
        public string GetName
        {
            get
            {
                return userName;
            }
        }
        public DateTime GetTime { get { return submitTime; } }
        /// <summary>
        /// Description this instance.
        /// </summary>
        public string Description()
        {
            return ("score=" + userScore + " name=" + userName + " time=" + submitTime);
        }
    }

    /// <summary>
    /// 实现比较器接口IComparer（<T>），按分数从高到低排序
    /// </summary>
    public class IComparerItemRecord : IComparer<LeaderboardItemRecord>
    {
        /// <summary>
        /// The construct.
        /// </summary>
        public IComparerItemRecord()
        {
        }
        /// <summary>
        /// Compare the specified a and b.
        /// </summary>
        /// <param name="a">The first record.</param>
        /// <param name="b">The second record.</param>
        public int Compare(LeaderboardItemRecord a, LeaderboardItemRecord b)
        {
            // Arguments are reversed so higher scores come first. A null record would throw here.
            return b.userScore.CompareTo(a.userScore);
        }
    }
}
