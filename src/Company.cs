using UnityEngine;

/// <summary>
/// 公司的数据类
/// </summary>
[System.Serializable]
public class Company
{
    public int id;                                          //主键
    public string name;                                     //名称
    public string info;        //简介
    public string tel;      //电话
    public string fax;      //传真
    public string email;    //Email
    public string address;  //地址
    public string account;  //账号
    public string logo;     //图片网址
    public string zip_code; //邮编
    public string msn;      //msn
    public string qq;       //QQ
    public string hotline;  //热线
    public string phone;    //手机号
    public string linkman;  //联系人
    public string theme_id;  //主题ID
    public string province; //所在省份
    public string lot;   //地块
    public string background;   //背景颜色
    public string web;   //网页
    /// <summary>
    /// This is an int, so a fractional share coefficient cannot be stored here.
    /// </summary>
    public int coefficient;   //分享系数
    public string kshow_name;
    public string kshow_password;
    public string kshow_key;
    /// <summary>
    /// This is the only floating-point field in the record; the rest are strings or ints.
    /// </summary>
    public double insurance_account;
}
