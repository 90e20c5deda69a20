APP = src/Win10UpdatePatch/Win10UpdatePatch
TESTS = src/Win10UpdatePatch/Win10UpdatePatch.Tests
EXE = $(CURDIR)/$(APP)/bin/Release/net48/Win10UpdatePatch.exe
TESTDLL = $(CURDIR)/$(TESTS)/bin/Release/net48/Win10UpdatePatch.Tests.dll
USER32 = stubs/user32/libuser32.so
NUGET = $(shell dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
XUNIT = $(NUGET)xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

.PHONY: app test run

app: $(USER32)
	dotnet build -c Release $(APP)

$(USER32): stubs/user32/user32.c
	gcc -shared -fPIC -o $@ $< -lX11

test: $(USER32)
	dotnet build -c Release $(TESTS)
	rm -rf machine-test
	MACHINE=$(CURDIR)/machine-test xvfb-run -a stubs/machine mono $(XUNIT) $(TESTDLL) -parallel none

run: app
	RELEASE_ID="$(RELEASE_ID)" stubs/machine mono $(EXE) $(ARGS)
