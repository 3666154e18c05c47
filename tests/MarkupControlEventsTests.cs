/*
 * Checks that subscribing handlers to OnMeasureResultsChanged through the event provider advises
 * the control once per handler with a distinct cookie. It also checks that raising the event runs
 * every advised handler, and that removing one handler unadvises only its own cookie while the
 * other handler keeps running.
 */
using System.Linq;
using E_NET;
using eDrawings.Interop.EModelMarkupControl;
using Xunit;

namespace tests
{
    public class MarkupControlEventsTests
    {
        [Fact]
        public void HandlersAreAdvisedRunAndAreUnadvisedByTheirOwnCookie()
        {
            var control = new MarkupControlEvents();
            _IEModelMarkupControlEvents_Event events = new _IEModelMarkupControlEvents_EventProvider(control);
            int first = 0, second = 0;
            _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler h1 = () => first++;
            _IEModelMarkupControlEvents_OnMeasureResultsChangedEventHandler h2 = () => second++;

            events.OnMeasureResultsChanged += h1;
            Assert.Single(control.AdvisedCookies);
            control.RaiseMeasureResultsChanged();
            Assert.Equal(1, first);

            events.OnMeasureResultsChanged += h2;
            // The array is taken after both subscriptions, so cookies[1] is h2's cookie; the check
            // after removing h1 depends on that order.
            int[] cookies = control.AdvisedCookies.ToArray();
            Assert.Equal(2, cookies.Distinct().Count());
            control.RaiseMeasureResultsChanged();
            Assert.Equal(new[] { 2, 1 }, new[] { first, second });

            events.OnMeasureResultsChanged -= h1;
            Assert.Equal(new[] { cookies[1] }, control.AdvisedCookies.ToArray());
            control.RaiseMeasureResultsChanged();
            Assert.Equal(new[] { 2, 2 }, new[] { first, second });
        }
    }
}
