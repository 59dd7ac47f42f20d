/*
 * Placeholder WinForms data and edit views for payment reference types, each with an empty
 * constructor and no behaviour of its own beyond its base class. The data views implement EditForm
 * explicitly, so it is reachable only through an IDataView reference. Most of them build a new
 * edit form on every access, while the paid-action view and the payment-document select view
 * return null. The select view also supplies a GISGMP payment selection form through
 * IPaymentSelectDataView.
 */
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Payment.WinForms;

public class FakePaidActionViewDataWinForm : AbstractDataWinForm<PaidActionView>, IDataView<PaidActionView>, IView
{
    public FakePaidActionViewDataWinForm()
    {
    }

    /// <summary>
    /// EditForm is visible only through an IDataView&lt;PaidActionView&gt; reference, and it
    /// returns null, so this view supplies no edit form.
    /// </summary>
    IExecutableForm<PaidActionView> IDataView<PaidActionView>.EditForm
    {
        get { return null; }
    }
}


public class FakeCategoryOperationDataWinForm : AbstractDataWinForm<QRCodeCategory>, IDataView<QRCodeCategory>, IView
{
    public FakeCategoryOperationDataWinForm()
    {
    }

    /// <summary>
    /// Every get creates a new edit form instance; none is cached or reused.
    /// </summary>
    IExecutableForm<QRCodeCategory> IDataView<QRCodeCategory>.EditForm
    {
        get { return new CategoryOperationEditWinForm(); }
    }
}

public class FakeCategoryOperationEditWinForm : AbstractEditWinForm<QRCodeCategory>
{
    public FakeCategoryOperationEditWinForm()
    {
    }
}


public class FakeKBKDataWinForm : AbstractDataWinForm<KBK>, IDataView<KBK>, IView
{
    public FakeKBKDataWinForm()
    {
    }

    IExecutableForm<KBK> IDataView<KBK>.EditForm
    {
        get { return new KbkEditWinForm(); }
    }
}

public class FakeKBKEditWinForm : AbstractEditWinForm<KBK>
{
    public FakeKBKEditWinForm()
    {
      
    }
}

public class FakeOKATODataWinForm : AbstractDataWinForm<OKATO>, IDataView<OKATO>, IView
{
    public FakeOKATODataWinForm()
    {
      
    }

    IExecutableForm<OKATO> IDataView<OKATO>.EditForm
    {
        get { return new OkatoEditWinForm(); }
    }
}


public class FakePaidActionTypeDataWinForm : AbstractDataWinForm<PaidActionType>, IDataView<PaidActionType>, IView
{
    public FakePaidActionTypeDataWinForm()
    {
    }

    IExecutableForm<PaidActionType> IDataView<PaidActionType>.EditForm
    {
        get { return new PaidActionTypeEditWinForm(); }
    }
}

public class FakePaidActionTypeEditWinForm : AbstractEditWinForm<PaidActionType>
{
    public FakePaidActionTypeEditWinForm()
    {
      
    }
}

public class FakePaymentDocumentTypeEditWinForm : AbstractEditWinForm<PaymentDocumentType>
{
    public FakePaymentDocumentTypeEditWinForm()
    {
     
    }
}

/// <summary>
/// Unlike the other data forms here, this class does not itself declare IDataView or IView and adds
/// no EditForm member.
/// </summary>
public class FakePersonPaymentViewDataWinForm : AbstractDataWinForm<PersonPaymentView>
{
    public FakePersonPaymentViewDataWinForm()
    {
      
    }
}

public class FakePaymentDocumentDataSelectWinForm : AbstractDataWinForm<PersonPaymentView>, IS.DaldeNia.UI.Payment.Views.IPaymentSelectDataView, IDataView<PersonPaymentView>, IView
{
    public FakePaymentDocumentDataSelectWinForm()
    {
     
    }

    IExecutableForm<PersonPaymentView> IDataView<PersonPaymentView>.EditForm
    {
        get { return null; }
    }

    /// <summary>
    /// This second explicit member comes from IPaymentSelectDataView and returns a new GISGMP
    /// select form on each get, while EditForm returns null.
    /// </summary>
    IExecutableDataForm<GISGMPChargeView> IS.DaldeNia.UI.Payment.Views.IPaymentSelectDataView.GISGMPPaymentSelectForm
    {
        get { return new IS.DaldeNia.UI.GISGMP.WinForms.GISGMPPaymentSelectDataWinForm(); }
    }
}

public class FakePaymentDocumentTypeDataWinForm : AbstractDataWinForm<PaymentDocumentType>, IDataView<PaymentDocumentType>, IView
{
    public FakePaymentDocumentTypeDataWinForm()
    {
    }

    IExecutableForm<PaymentDocumentType> IDataView<PaymentDocumentType>.EditForm
    {
        get { return new PaymenetDocumentTypeEditWinForm(); }
    }
}
