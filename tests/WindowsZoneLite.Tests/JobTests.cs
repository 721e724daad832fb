namespace WindowsZoneLite
{
    using System.Drawing;
    using Xunit;

    /// <summary>
    /// One test a job of shared/JOBS.md, each through the built program as its user runs it.
    /// </summary>
    public class JobTests
    {
        static readonly int centre = Desktop.Screen.Width / 2;

        [Fact]
        public void StartFallsFromTheTopCentreOntoAWindow()
        {
            using (Desktop desktop = new Desktop(new Rectangle(centre - 100, 500, 200, 100)))
            {
                Desktop.WaitFor(() => desktop.Character.Bottom == 500, "the character stands on the window");
                Assert.Equal(centre, desktop.Character.Left + desktop.Character.Width / 2);
            }
        }
    }
}
