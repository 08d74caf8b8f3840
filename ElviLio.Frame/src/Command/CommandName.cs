/*
 * Declares a nested enumeration of frame command kinds inside an otherwise empty class. The kinds
 * cover view, annotation, model view, clipping, explode, measure, animation, walkthrough,
 * rotation, colour and save operations.
 */
namespace ElviLio.Frame.Command
{
    public class CommandName
    {
        //视图
        public enum CommandType
        {
            /// <summary>
            /// Values count up from 0 in declaration order, so COMMADN_CLIP is 11 and
            /// COMMAND_COMMAND is 22. Inserting or moving a member renumbers every member after it.
            /// </summary>
            COMMADN_RESTOREVIEW = 0,               //还原视图
            COMMADN_VIEWCONFIGURE,              //视图配置
            COMMADN_OPERATEMODEL ,               //操作模型
            COMMADN_SHOWMODELPROPERTY ,             //显示模型特征


            COMMADN_CREATEANNOTATION ,                //创建批注
            COMMADN_EDITANNOTATION ,                 //编辑批注
            COMMADN_DELETEANNOTATION,                //删除批注
            COMMADN_EXITANNOTATION ,               //退出批注

            COMMADN_CREATEMODELVIEW,                //创建模型视图



            COMMADN_RENAMEMODELVIEW,                 //重命名模型视图
            COMMADN_DELETEMODELVIEW,                  //删除模型视图


            COMMADN_CLIP,                           //多截面

            COMMADN_EXPLODE,

            COMMADN_CREATEMEASURE,                   //测量
            COMMADN_DELETEMEASURE,
            COMMADN_EXITMEASURE,

            COMMADN_ANIMATION,                  //动画
            COMMADN_WALKTHROUGH,                //漫游
            COMMADN_STARTROTATEVIEW,            //自助旋转
            COMMADN_SETTRAINMODEL,              //正反切换
            COMMADN_RANDOMCOLOR,            //随机彩色

            COMMADN_SAVE,
            COMMAND_COMMAND
           
        }
        public CommandName() { }
       
        }
}
