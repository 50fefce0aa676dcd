using System;
using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Basic
{
    public class WFOfficeTimeTests
    {
        // Working days are chosen from today on, so the result does not depend on the clock:
        // today itself is never a working day here.
        private static WFOfficeTime OfficeDays(params int[] daysFromToday)
        {
            WFOfficeTime office = new WFOfficeTime();
            for (int i = 0; i < 7; i++)
                office.WeekDay[i] = false;
            foreach (int d in daysFromToday)
                office.WeekDay[(int)DateTime.Today.AddDays(d).DayOfWeek] = true;
            office.StartTime = "9";
            office.EndTime = "18:00";
            return office;
        }

        [Fact]
        public void DueTimeInsideOneWorkingDay()
        {
            DateTime due = new WFTimeDuration("2", TimeUnit.Hour, true).GetExpectedTime(OfficeDays(1, 2, 3, 4, 5));
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(11), due);
        }

        [Fact]
        public void DueTimeSkipsTheDaysOffBetweenTwoWorkingDays()
        {
            // 10 hours: 9 on the first working day, the 10th after a two-day weekend.
            DateTime due = new WFTimeDuration("10", TimeUnit.Hour, true).GetExpectedTime(OfficeDays(1, 4));
            Assert.Equal(DateTime.Today.AddDays(4).AddHours(10), due);
        }

        [Fact]
        public void DueTimeOfDurationsInSecondsAndMilliseconds()
        {
            DateTime twoMinutesIn = DateTime.Today.AddDays(1).AddHours(9).AddMinutes(2);
            Assert.Equal(twoMinutesIn, new WFTimeDuration("120", TimeUnit.Second, true).GetExpectedTime(OfficeDays(1, 2)));
            Assert.Equal(twoMinutesIn, new WFTimeDuration("120000", TimeUnit.Millisecond, true).GetExpectedTime(OfficeDays(1, 2)));
        }
    }
}
