#pragma warning disable 1591

/// <summary>
///HTMLContent 的控件包装类。
///</summary>
public partial class User_Controls_HTMLContent {
    
    /// <summary>
    ///ApplicationPlaceHolder 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlTableCell ApplicationPlaceHolder;
    
    /// <summary>
    ///t1 控件。
    ///</summary>
    /// <remarks>
    ///自动生成的字段。
    ///若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    ///</remarks>
    protected global::System.Web.UI.HtmlControls.HtmlTable t1;
    
    /// <summary>
    ///Profile 属性。
    ///</summary>
    /// <remarks>
    ///自动生成的属性。
    ///</remarks>
    protected new ProfileCommon Profile {
        get {
            return ((ProfileCommon)(this.Context.Profile));
        }
    }
    
    /// <summary>
    ///ApplicationInstance 属性。
    ///</summary>
    /// <remarks>
    ///自动生成的属性。
    ///</remarks>
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}

#pragma warning restore 1591
