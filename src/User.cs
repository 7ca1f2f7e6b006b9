/*
 * Plain serializable user record: Unity serializes its public fields, which hold account, login,
 * contact and permission data, mostly as strings, with no methods or checks.
 */
using UnityEngine;
using System;

/// <summary>
/// 用户的数据类
/// </summary>
[System.Serializable]
public class User
{
    public string Agency;   //加盟商
    public int id;                                          //主键
    public string username;                                 //用户名
    public string password;                                 //密码
    /// <summary>
    /// Times are stored as raw strings, so this class neither parses nor validates their format.
    /// </summary>
    public string create_time;                              //开户时间
    public string login_time;                               //登录时间（最后一次登录的时间
    public string role;                                     //角色
    public string user_type;                                //用户类型
    public string last_active;                              //最后有效时间（权限）
    public string master;                                   //超级管理者
    public string expire;                                   //过期时间
    public string visit;                                    //访问量
    public string sex;                                      //性别
    public string photo;                                    //头像
    public string phone;                                    //手机号
    public string cmCode;                                   //CM系数
    public string workid;                                   //工作号
    public string andriod_password;                         //安卓报价密码
    /// <summary>
    /// This key is a string while ucenter_id is an int, so the two link keys differ in type.
    /// </summary>
    public string customer_id;                              //客商关联主键
    public string if_login_factory;                         //是否能够进入工厂模式
    public int ucenter_id;                                  //关联关键字
    /// <summary>
    /// An int flag rather than a bool; this class places no limit on its values.
    /// </summary>
    public int is_remark;                                   //创建时的备注信息是否为空的标记
    public string ucenter_phone;                            //官网电话
    public int type;                                        //操作权限
}
