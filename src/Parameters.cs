using System;
using UnityEngine;

/// <summary>
/// A flat settings record; each field's limits in its comment, such as a length below 7500, are not
/// enforced in this class.
/// </summary>
[Serializable]
public class Parameters
{
    public bool cc_hasFrame;  //图形输出是否带框架
    /// <summary>
    /// The remnant, saw width and stock length are ints in one length unit; keep them in the same
    /// unit when comparing.
    /// </summary>
    public int cc_remnant; // 余料长度<1500
    public int cc_sawWidth; // 单锯宽<1500
    /// <summary>
    /// The comment lists the join options, but the field holds only an int code; which int maps to
    /// which option is not defined here.
    /// </summary>
    public int cc_barJoinType;//铝框-横梁直角1又1/4度0
    public int cc_stockLength;// 定尺长度<7500
    /// <summary>
    /// Several optimizer switches are plain bools, so "?&gt;0" in the comments describes how an int
    /// source maps to true.
    /// </summary>
    public bool cc_optimizerWithWH; // 是否按宽高排序优化?>0//0
    public bool cc_optimizerWithBom; //是否加入配套一起优化?>0//
    public bool cc_allowDeleteOrder; //是否允许删除他人订单?>0//0
    public bool cc_optimizerWithColor; //是否按颜色分类优化?>0//0
    public int cc_aluingotPrice; //铝锭平均价（元/KG）<50
    public bool cc_useAluingotPrice;
    public bool cc_deleteOnlyOwner; //是否只能删除自己的订单信息
    /// <summary>
    /// The area and price ratios are doubles, while the gasket ratio below is an int and cannot
    /// hold fractions.
    /// </summary>
    public double cc_glassMiniArea; //玻璃最小落料面积
    public bool cc_useCostMetrePrice; //是否按米重计算型材价格
    public int cc_defaultLeafOpenWay; //默认的型材锁点方式
    public string cc_defaultBeads;//默认镶嵌扣条
    /// <summary>
    /// The comment lists candidate codes; the field stores one string and does not check it against
    /// that list.
    /// </summary>
    public string cc_defaultPushHandle;//默认推拉e门扣条 < 'JT13C04007', 'JT13C04008', 'JT13C04009', 'JT13C06017'
    public double cc_aluingotPriceRebate; //铝锭上浮比例
    /// <summary>
    /// These counts of decimal places are ints with no bound set here; a negative value is not
    /// rejected.
    /// </summary>
    public int cc_areaDecimalPlaces; //面积小数位
    public int cc_amountDecimalPlaces; //金额小数位
    public bool cc_autoMatchBead; //是否自动配套镶嵌型材
    public double cc_alumMeterWeightRatio; //计算米重材料消耗系数
    public bool cc_autoSetUDAlignment; //是否自动设置U型槽齐平
    public bool cc_hasOuterFrame; //门窗框架带出仓壁
    public bool cc_hasFlip; //图形输出是否带翻转
    public int cc_leafAuxLineType; //窗扇辅助线
    public bool cc_showPerspectiveTrans; //显示透检图
    public string cc_productNameUse; //商品名称可用字符
    public bool cc_allowDrawLeafDim; //允许窗扇标注
    public bool cc_showGlassMaterial; //玻璃是否选择材料
    public bool cc_autoSetCoverBar; //是否自动设置封边条
    public int cc_agentAccountCount; //允许的加盟商数量
    public string cc_defaultThreeOpenway; //默认的型材-边铝锁点方式
    public int cc_gasketMeterWeightRatio; //计算米重配料消耗系数
    public bool cc_checkProfileOnSavingOrder; //保存订单时校验尺寸
    public bool cc_showWidthContainedByCouple; //门窗列宽含对挺
    public int cc_curveMakingReserveLength; //揉弯预留长度
    public int cc_inAngleMakingReserveLength; //斜角料预留长度
    public bool cc_hasArcHeight; //弧形需要弧高
    public string cc_orderView; //显示的统计项目
    public string cc_handledim; //窗扇拉手孔距
    public string cc_cshenId; //C神网站账户ID
    public bool cc_showFixedGlassInstallInfo; //固定玻璃允许选择安装方式
    /// <summary>
    /// Minimum and maximum grid heights are separate ints; nothing here keeps the minimum at or
    /// below the maximum.
    /// </summary>
    public int cc_antiTheftWindowMinGrid; //防盗窗的最小格高
    public int cc_antiTheftWindowMaxGrid; //防盗窗的最大格高
    public int cc_handleMaxUpFloat; //拉手最大上移量
    public int cc_handleMaxDownFloat; //拉手最大下移量
    public bool cc_addonSelectFromWh; //配件选自仓库
    public bool cc_showSmallFlyScreenInPrint; //报价单明细中显示小纱窗
    public bool cc_allowEditFinanceGroupCode; //订单中可改财务编码
    public bool cc_profileSelectFromWh; //型材选自仓库
    public bool cc_glassSameSizeSameMark; //相同规格的玻璃相同标记符
    /// <summary>
    /// Accuracy is kept as a string, not a number, so any parsing happens elsewhere.
    /// </summary>
    public string cc_OptimizerAccuracy; //优化材料精确度
    public bool cc_sashAnotherOpenWay; //是否允许单扇另一种锁点方式
    public bool cc_containWidthByFrame; //宽度含框含锁代价
    public bool cc_showTopViewHandle; //看型材面显示锁的位置
    public bool cc_editDimFixGlassFirst; //编辑尺寸时优先玻璃尺寸
    public int cc_containerDefaultAlignment; //组合窗的默认相邻对齐方式
    public bool cc_fillBarInPrint; //报价单显示补充框
    public bool cc_checkOrderFormatOnSaving; //保存订单前校验格式
    /// <summary>
    /// The version is an int, so only whole-number versions fit.
    /// </summary>
    public int cc_version; //软件版本号 >
    public bool cc_topviewShowText; //型材面显示详细信息
    public bool cc_topviewShowOpenWay; //型材-边铝面显示方位
    public bool cc_topviewShowSimple; //型材面显示（方位）取消
    public bool cc_wallContainerShowText; //组合窗仓壁内部显示信息
    public bool cc_glassPrintSpec; //报价单显示玻璃规格
    public bool cc_glassPrintName; //报价单显示玻璃名称
    public bool cc_quoteAreaIncludeSquareBar; //报价平方格含格间面积
    public bool cc_kefushenhe; //生产前订单审核
    public bool cc_yewushenhe; //生产前财务审核
    public bool cc_glass_allshowblind; //玻璃格式化要显示铝框
    public bool cc_orderAreaWidthCount; //订单视窗统计总宽
    public bool cc_showWidthContainedByCorner; //门窗列宽含转角
    public bool cc_containWidthByFrameCouple; //宽度含组角铝
    public bool cc_autoMatchProfile; //窗扇配套多种窗分框型材
    public bool cc_mullionAlignToFrame; //竖梯形挺型材和框型材一致
    public bool cc_recalcJoinTypeByTopbarAndBottombar; //根据上下横梁重算组角方式
    /// <summary>
    /// This is an int, not a bool, despite reading like a switch.
    /// </summary>
    public int cc_vipCustomer; //VIP转门软料线订单
    /// <summary>
    /// The prefixes are free strings; this record does not check them for being empty or unique.
    /// </summary>
    public string cc_fogPrefix; //雾锁请购单前缀
    public string cc_prefix_finance; //财务前缀
    public string cc_prefix_order; //订单前缀
    public string cc_cornerType; //转角百叶方向
    public string cc_innerOpen; //转角百叶单扇方位（内推）
    public string cc_outterOpen; //转角百叶单扇方位（外推）
    public bool cc_showCoverWall; //订单中显示仓壁防护个数
    public bool cc_showSteelTypeOnGlass; //玻璃标签显示不锈钢品目
    public bool cc_allowFineReport; //订单中是否可选择精细的配料报告
    public bool cc_isPrintProjectPicture; //打印报价单时显示款式图
    public bool cc_useNewMoneySetting; //是否使用新的计价模式
    public bool cc_showWindowHeight; //显示窗高度（非玻璃尺寸高度
    public bool cc_hideBeadOnPrint; //打印报价单隐藏扣条
    public bool cc_lookFromOutside; //外部遮阳改内部遮阳时（光看
    public bool cc_autoSetInOutByDoorWindow; //根据里外横推自动设置内外开
    public bool cc_showCornerMarking; //显示转角百叶取码点
    public string cc_profileOrderIndex; //型材面字符重新排列顺序
    public bool cc_mainNewVersion; //主控是否自动应用新版本
    public bool cc_issuborder; //是否允许保存子订单
    public bool cc_useNewOptimizer; //是否使用新优化语言
}
