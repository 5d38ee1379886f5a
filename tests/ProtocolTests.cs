/*
 * Tests the check characters, saving and opening formula tokens, and the panel record exchanges
 * over a pty pair. The serial tests share one SerialLine fixture through the "serial line"
 * collection, so xUnit does not run them in parallel. Port is the configurator's end and Panel
 * plays the panel. A test checks the bytes Panel received, writes a reply from Panel, and waits
 * with Arrived until Port holds the whole reply before reading it.
 */
using Configurator.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Configurator.Tests
{
    public class CRC16Tests
    {
        [Fact]
        public void MakesModbusCheckCharactersLowByteFirstAndRefusesAChangedFrame()
        {
            string frame = CRC16.CRC_make("123456789");

            // 0x4B37 is the CRC-16/MODBUS check value of "123456789"; low byte first puts 0x37
            // before 0x4B.
            Assert.Equal("123456789\x37\x4B", frame);
            Assert.True(CRC16.CRC_check(frame));
            // The last data digit is changed but the old check characters are kept, so the check
            // must fail.
            Assert.False(CRC16.CRC_check("123456780\x37\x4B"));
        }
    }

    public class OperatorTests
    {
        [Fact]
        public void OperatorsSurviveSaveAndOpen()
        {
            var operators = new List<Operator>
            {
                new Operator("Пж", 0, Operator.OperatorType.ConstOperator),
                new Operator("&", 2, Operator.OperatorType.VarOperator),
                new Operator("0512", 3, Operator.OperatorType.VarLimit4),
            };

            // Json.NET writes the three protected fields because they carry JsonProperty. On open
            // it fills them through the constructor, matching its parameter names to those
            // property names.
            var opened = JsonConvert.DeserializeObject<List<Operator>>(JsonConvert.SerializeObject(operators));

            Assert.Equal(operators.Select(x => (x.GetName(), x.GetPosition(), x.GetType())),
                opened.Select(x => (x.GetName(), x.GetPosition(), x.GetType())));
        }
    }

    [Collection("serial line")]
    public class PelnoNixLineTests
    {
        readonly SerialLine line;

        public PelnoNixLineTests(SerialLine serialLine)
        {
            line = serialLine;
            // Emptying both buffers keeps bytes left by an earlier test from being read as this
            // test's request or reply.
            line.Port.DiscardInBuffer();
            line.Panel.DiscardInBuffer();
        }

        [Fact]
        public void ReadFillsTheFourLinesOnceTheWholeReplyHasArrived()
        {
            var display = new PelnoNixLine { Address = 0x0203 };

            Assert.True(display.ReadRequest(line.Port));
            // The address goes high byte first: "GT", command 0x01, 0x02, 0x03 and two check
            // characters make 7.
            Assert.Equal(CRC16.CRC_make("GT\x01\x02\x03"), line.Received(7));

            // Four 20-character lines in code page 1251 give 80 characters, plus 2 check
            // characters make 82.
            string reply = CRC16.CRC_make(SerialLine.Cp1251(
                "Пожежа".PadRight(20) + "Зона 1".PadRight(20) + "".PadRight(20) + "Кінець".PadRight(19) + "\0"));
            line.Panel.Write(reply.Substring(0, 50));
            line.Arrived(50);
            // With only 50 of the 82 characters buffered, the read gives null and leaves them in
            // place, so the next call sees the whole reply.
            Assert.Null(display.ReadResponse(line.Port));
            line.Panel.Write(reply.Substring(50));
            line.Arrived(82);

            Assert.NotNull(display.ReadResponse(line.Port));
            Assert.Equal(new[] { "Пожежа", "Зона 1", "", "Кінець" }, new[] { display.Line0, display.Line1, display.Line2, display.Line3 });
        }

        [Fact]
        public void ReadRefusesAReplyWithAWrongCheck()
        {
            var display = new PelnoNixLine { Address = 1, Line0 = "Old" };
            string reply = CRC16.CRC_make(new string('A', 80));

            // Flipping the lowest bit of the last check character must make the read give null and
            // leave Line0 as it was.
            line.Panel.Write(reply.Substring(0, 81) + (char)(reply[81] ^ 1));
            line.Arrived(82);

            Assert.Null(display.ReadResponse(line.Port));
            Assert.Equal("Old", display.Line0);
        }

        [Fact]
        public void WriteSendsEightyPaddedBytesEvenWhenEmptyAndReturnsTheAcknowledgement()
        {
            var display = new PelnoNixLine { Address = 0x0102 };

            Assert.True(display.WriteRequest(line.Port, "Тест"));

            // "Тест" is padded with 76 NULs to 80 characters: 5 header + 80 + 2 check characters =
            // 87.
            Assert.Equal(CRC16.CRC_make("GT\x02\x01\x02" + SerialLine.Cp1251("Тест") + new string('\0', 76)), line.Received(87));
            // 0x06 plus its two check characters makes the 3 characters WriteResponse waits for.
            string acknowledgement = CRC16.CRC_make("\x06");
            line.Panel.Write(acknowledgement);
            line.Arrived(3);
            Assert.Equal(acknowledgement, display.WriteResponse(line.Port));

            Assert.True(display.WriteRequest(line.Port, ""));
            Assert.Equal(CRC16.CRC_make("GT\x02\x01\x02" + new string('\0', 80)), line.Received(87));
        }
    }

    [Collection("serial line")]
    public class PelnoNixRecordTests
    {
        readonly SerialLine line;

        public PelnoNixRecordTests(SerialLine serialLine)
        {
            line = serialLine;
            line.Port.DiscardInBuffer();
            line.Panel.DiscardInBuffer();
        }

        [Fact]
        public void ConfigReadGivesTheNumberAtOffsetTwentyAndWriteSendsTheRecord()
        {
            var config = new PelnoNixConfig { Address = 0x0010 };
            // 121 characters with 5 at offset 20, which Parse turns into the text "5".
            string record = new string('\xFF', 20) + '\x05' + new string('\xFF', 100);

            Assert.True(config.ReadRequest(line.Port));
            Assert.Equal(CRC16.CRC_make("GT\x01\x00\x10"), line.Received(7));
            line.Panel.Write(CRC16.CRC_make(record));
            line.Arrived(123);
            Assert.NotNull(config.ReadResponse(line.Port));
            Assert.Equal("5", config.Data);

            Assert.True(config.WriteRequest(line.Port, record));
            // The config write sends the record as given, without padding: 5 + 121 + 2 = 128.
            Assert.Equal(CRC16.CRC_make("GT\x02\x00\x10" + record), line.Received(128));
        }

        [Fact]
        public void DetectorReadTrimsNulsAndWritePadsThem()
        {
            var detector = new PelnoNixDetector { Address = 0x0300 };

            Assert.True(detector.ReadRequest(line.Port));
            Assert.Equal(CRC16.CRC_make("GT\x01\x03\x00"), line.Received(7));
            line.Panel.Write(CRC16.CRC_make("Detector 1".PadRight(20, '\0')));
            // 20 record characters + 2 check characters = 22.
            line.Arrived(22);
            Assert.NotNull(detector.ReadResponse(line.Port));
            Assert.Equal("Detector 1", detector.Data);

            Assert.True(detector.WriteRequest(line.Port, "Detector 2"));
            // "Detector 2" is NUL-padded to 20 characters, so the frame is 5 + 20 + 2 = 27.
            Assert.Equal(CRC16.CRC_make("GT\x02\x03\x00" + "Detector 2".PadRight(20, '\0')), line.Received(27));
            string acknowledgement = CRC16.CRC_make("\x06");
            line.Panel.Write(acknowledgement);
            line.Arrived(3);
            Assert.Equal(acknowledgement, detector.WriteResponse(line.Port));
        }
    }
}
