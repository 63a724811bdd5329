/*
 * Looks up a table template's four seats and six piece stacks, then links them back to this table
 * and gives them their side or stack type. Seats and stacks later send sit and tile requests
 * through SitRequest and TasAtRequest. Both of those pass the request on to GameParent. Nothing in
 * this class assigns GameParent, so other code must set it before either request arrives, or the
 * call throws NullReferenceException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using BrateTo.Common;
namespace BrateTo.OkeyControl.Table
{
    /// <summary>
    /// Only the four seats are declared as template parts, but UpdateSeatLayout also dereferences
    /// the left, bottom, centre and Bitilen stacks, so a template missing any of those throws.
    /// </summary>
    [TemplatePart(Name = ElementSeatLeftName, Type = typeof(SeatControl))]
    [TemplatePart(Name = ElementSeatTopName, Type = typeof(SeatControl))]
    [TemplatePart(Name = ElementSeatRightName, Type = typeof(SeatControl))]
    [TemplatePart(Name = ElementSeatBottomName, Type = typeof(SeatControl))]
    public class TableControl : Control
    {
        /// <summary>
        /// Each name must match a part name in the control template, or GetTemplateChild returns
        /// null for that part.
        /// </summary>
        internal const string ElementSeatTopName = "ElementSeatTop";
        internal const string ElementSeatLeftName = "ElementSeatLeft";
        internal const string ElementSeatRightName = "ElementSeatRight";
        internal const string ElementSeatBottomName = "ElementSeatBottom";

        /// <summary>
        /// Top and right stacks are fetched in OnApplyTemplate, but UpdateSeatLayout sets neither
        /// TableParent nor Type on them.
        /// </summary>
        internal const string ElementAtanTopName = "ElementAtanTop";
        internal const string ElementAtanLeftName = "ElementAtanLeft";
        internal const string ElementAtanRightName = "ElementAtanRight";
        internal const string ElementAtanBottomName = "ElementAtanBottom";
        internal const string ElementCenterStackName = "ElementCenterStack";
        internal const string ElementBitilenStackName = "ElementBitilenStack";

        public TableControl()
        {
            this.DefaultStyleKey = typeof(TableControl);
        }

        internal GameControl GameParent
        {
            get;
            set;
        }

        internal SeatControl ElementSeatTop
        {
            get;
            set;
        }

        internal SeatControl ElementSeatLeft
        {
            get;
            set;
        }

        internal SeatControl ElementSeatRight
        {
            get;
            set;
        }

        internal SeatControl ElementSeatBottom
        {
            get;
            set;
        }

        internal PieceStack ElementAtanTop
        {
            get;
            set;
        }

        internal PieceStack ElementAtanLeft
        {
            get;
            set;
        }

        internal PieceStack ElementAtanRight
        {
            get;
            set;
        }

        internal PieceStack ElementAtanBottom
        {
            get;
            set;
        }

        internal PieceStack ElementCenterStack
        {
            get;
            set;
        }

        internal PieceStack ElementBitilenStack
        {
            get;
            set;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The "as" casts do not throw here. A missing part, or a part of the wrong type,
            // becomes null, and the failure only shows later in UpdateSeatLayout.
            ElementSeatTop = GetTemplateChild(ElementSeatTopName) as SeatControl;
            ElementSeatLeft = GetTemplateChild(ElementSeatLeftName) as SeatControl;
            ElementSeatRight = GetTemplateChild(ElementSeatRightName) as SeatControl;
            ElementSeatBottom = GetTemplateChild(ElementSeatBottomName) as SeatControl;

            ElementAtanTop = GetTemplateChild(ElementAtanTopName) as PieceStack;
            ElementAtanLeft = GetTemplateChild(ElementAtanLeftName) as PieceStack;
            ElementAtanRight = GetTemplateChild(ElementAtanRightName) as PieceStack;
            ElementAtanBottom = GetTemplateChild(ElementAtanBottomName) as PieceStack;
            ElementCenterStack = GetTemplateChild(ElementCenterStackName) as PieceStack;
            ElementBitilenStack = GetTemplateChild(ElementBitilenStackName) as PieceStack;

            // This runs each time a template is applied, so the parts of a new template are linked
            // again too.
            UpdateSeatLayout();
        }

        void UpdateSeatLayout()
        {
            // Each seat gets this table as its TableParent and the Dock side that matches its
            // name. For example, ElementSeatRight gets Dock.Right.
            ElementSeatBottom.TableParent = this;
            ElementSeatBottom.SeatPlacement = Dock.Bottom;

            ElementSeatRight.TableParent = this;
            ElementSeatRight.SeatPlacement = Dock.Right;

            ElementSeatLeft.TableParent = this;
            ElementSeatLeft.SeatPlacement = Dock.Left; 

            ElementSeatTop.TableParent = this;
            ElementSeatTop.SeatPlacement = Dock.Top;

            // Only the left, centre, bottom and Bitilen stacks are linked to this table and given
            // a type.
            ElementAtanLeft.TableParent = this;
            ElementCenterStack.TableParent = this;
            ElementAtanBottom.TableParent = this;

            ElementBitilenStack.TableParent = this;
            ElementAtanLeft.Type = PieceStackType.Left;
            // The bottom stack is given PieceStackType.Right, and the centre stack is given Orta.
            ElementAtanBottom.Type = PieceStackType.Right;
            ElementCenterStack.Type = PieceStackType.Orta;
            ElementBitilenStack.Type = PieceStackType.Bitilen;
        }

        internal void SitRequest(SeatControl seatControl)
        {
            // The seat is the request subject, no data goes with it, and RequestSitName tells
            // GameParent which request this is.
            GameParent.NotifyRequest(seatControl,
                    null,
                    GameControl.RequestSitName);
        }

        public void TasAtRequest(PieceStack stack, object data)
        {
            // The stack is passed as sender, and the caller's data is wrapped in
            // RequestEventArgs.Data for GameParent.OnRequestTasAt.
            GameParent.OnRequestTasAt(
                stack,
                new RequestEventArgs()
                {
                    Data = data
                }
                );

        }
    }
}
