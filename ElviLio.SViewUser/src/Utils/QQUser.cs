namespace ElviLio.SViewUser

{
    /// <summary>

    /// QQ用户实体

    /// </summary>

    public class QQUser

    {

        /// <summary>
        /// Property names are the JSON keys as received; renaming one leaves it unfilled when
        /// deserialized by member name. ret is an int, so it must arrive as a number.
        /// </summary>
        public int ret { get; set; }



        public string msg { get; set; }



        public string is_lost { get; set; }



        /// <summary>

        /// 用户昵称

        /// </summary>

        public string nickname { get; set; }



        /// <summary>

        /// 性别

        /// </summary>

        public string gender { get; set; }



        /// <summary>

        /// 省

        /// </summary>

        public string province { get; set; }



        /// <summary>

        /// 市

        /// </summary>

        public string city { get; set; }



        /// <summary>

        /// 出生年

        /// </summary>

        public string year { get; set; }



        /// <summary>

        /// 头像路径

        /// </summary>

        public string figureurl { get; set; }



        public string figureurl_2 { get; set; }



        public string figureurl_qq_2 { get; set; }

    }

}
